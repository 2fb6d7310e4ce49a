<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_SkinEffects.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_SkinEffects" %>
<div class="PhotoAlbums_Effects">
    <p>The effect packages of the album pages (folder SkinEffects). Apply one to show the photos of an album with it; its first theme is chosen.</p>
    <h4 id="full_version_title" runat="server" visible="false">More effects come with the full version.</h4>
    <asp:GridView ID="gvEffectList" runat="server" AutoGenerateColumns="false" CssClass="table table-striped table-hover"
        GridLines="None" OnRowDataBound="gvEffectList_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="Preview">
                <ItemTemplate>
                    <asp:Image ID="imgPicture" runat="server" Width="120" AlternateText="" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Effect">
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
