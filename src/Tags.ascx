<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Tags.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Tags" %>
<style type="text/css">
    .PhotoAlbums_Mobile { display: none; }
    @media (max-width: 767px) { .PhotoAlbums_Mobile { display: block; } .PhotoAlbums_Desktop { display: none; } }
    .PhotoAlbums_Form label { display: block; margin: 8px 0 3px; font-weight: bold; }
    .PhotoAlbums_Form .PhotoAlbums_Buttons { margin: 10px 0 18px; }
</style>
<div class="PhotoAlbums_Tags">
    <fieldset class="PhotoAlbums_Form">
        <legend>Tag</legend>
        <asp:Label runat="server" AssociatedControlID="txtName" Text="Tag" />
        <asp:TextBox ID="txtName" runat="server" CssClass="form-control" MaxLength="200" />
        <asp:Label runat="server" AssociatedControlID="txtContentText" Text="Description" />
        <asp:TextBox ID="txtContentText" runat="server" CssClass="form-control" TextMode="MultiLine" Rows="4" />
        <div class="PhotoAlbums_Buttons">
            <asp:Button ID="cmdUpdate" runat="server" CssClass="btn btn-primary" OnClick="cmdUpdate_Click" Text="Save" />
            <asp:Button ID="cmdCancel" runat="server" CssClass="btn btn-default" OnClick="cmdCancel_Click" Text="Cancel" CausesValidation="false" />
            <asp:Button ID="cmdDelete" runat="server" CssClass="btn btn-danger" OnClick="cmdDeleteCategory_Click" Text="Delete" CausesValidation="false" />
        </div>
    </fieldset>
    <div class="row">
        <div class="col-sm-6 col-sm-offset-6 text-right">
            <div class="input-group">
                <asp:TextBox ID="txtSearch" runat="server" CssClass="form-control" placeholder="Search tags" />
                <span class="input-group-btn">
                    <asp:LinkButton ID="btnSearch" runat="server" CssClass="btn btn-default" OnClick="btnSearch_Click" Text="Search" />
                </span>
            </div>
        </div>
    </div>
    <asp:GridView ID="gvArticleList" runat="server" AutoGenerateColumns="false" AllowSorting="true" CssClass="table table-striped table-hover"
        GridLines="None" OnRowCreated="gvArticleList_RowCreated" OnRowDataBound="gvArticleList_RowDataBound" OnSorting="gvArticleList_Sorting">
        <Columns>
            <asp:TemplateField HeaderText="Tag" SortExpression="ContentText">
                <ItemTemplate>
                    <asp:HyperLink ID="hlTagName" runat="server" Target="_blank" />
                    <div class="PhotoAlbums_Mobile">
                        <asp:HyperLink ID="hlMobileEdit" runat="server" CssClass="btn btn-xs btn-default" Text="Edit" />
                        <asp:LinkButton ID="btnMobileRemove" runat="server" CssClass="btn btn-xs btn-danger" OnClick="btnRemove_Click" Text="Delete" />
                    </div>
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField HeaderText="Description" DataField="Description" />
            <asp:BoundField HeaderText="Used" DataField="QuoteCount" SortExpression="QuoteCount" />
            <asp:TemplateField HeaderText="Actions">
                <ItemTemplate>
                    <span class="PhotoAlbums_Desktop">
                        <asp:HyperLink ID="hlEdit" runat="server" CssClass="btn btn-xs btn-default" Text="Edit" />
                        <asp:LinkButton ID="btnRemove" runat="server" CssClass="btn btn-xs btn-danger" OnClick="btnRemove_Click" Text="Delete" />
                    </span>
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <div class="row">
        <div class="col-sm-6 form-inline">
            <asp:DropDownList ID="ddlStatus" runat="server" CssClass="form-control">
                <asp:ListItem Value="-1" Text="Bulk actions" />
                <asp:ListItem Value="1" Text="Delete" />
            </asp:DropDownList>
            <asp:Button ID="btnApply" runat="server" CssClass="btn btn-default" OnClick="btnApply_Click" Text="Apply" />
        </div>
        <div class="col-sm-6 text-right">
            <%-- pages; the code block sits in a place holder, so that the control's own Controls can still take an error message --%>
            <asp:PlaceHolder runat="server"><% for (int i = 1; RecordPages > 1 && i <= RecordPages; i++) { %>
            <a href="<%= Server.HtmlEncode(CurrentUrl) %>&amp;PageIndex=<%= i %>" class="btn btn-xs <%= i == PageIndex ? "btn-primary" : "btn-default" %>"><%= i %></a>
            <% } %></asp:PlaceHolder>
            <asp:Label ID="lblRecordCount" runat="server" CssClass="PhotoAlbums_RecordCount" />
        </div>
    </div>
</div>
