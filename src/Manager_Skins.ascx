<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_Skins.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Skins" %>
<div class="PhotoAlbums_Skins">
    <p>The skin packages of the module (folder Skins). Apply one to show the gallery with it; its first theme is chosen, and another can be chosen in the skin options.</p>
    <asp:GridView ID="gvSkinList" runat="server" AutoGenerateColumns="false" CssClass="table table-striped table-hover"
        GridLines="None" OnRowDataBound="gvSkinList_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="Preview">
                <ItemTemplate>
                    <asp:Image ID="imgPicture" runat="server" Width="120" AlternateText="" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Skin">
                <ItemTemplate>
                    <strong><asp:Label ID="labName" runat="server" /></strong>
                    <div><asp:Label ID="labDescription" runat="server" /></div>
                    <div>Version <asp:Label ID="labVersion" runat="server" /></div>
                    <asp:Literal ID="LiDemoUrl" runat="server" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Use">
                <ItemTemplate>
                    <asp:LinkButton ID="btnApply" runat="server" OnClick="btnApply_Click" />
                    <asp:HyperLink ID="hlThemeName" runat="server" CssClass="btn btn-default" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</div>
