<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_Categories.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Categories" %>
<%@ Register TagPrefix="cc" Namespace="NorteNor.Modules.PhotoAlbums.WebControls" Assembly="NorteNor.Modules.PhotoAlbums" %>
<style type="text/css">
    .PhotoAlbums_Mobile { display: none; }
    @media (max-width: 767px) { .PhotoAlbums_Mobile { display: block; } .PhotoAlbums_Desktop { display: none; } }
    .PhotoAlbums_Form label { display: block; margin: 8px 0 3px; font-weight: bold; }
    .PhotoAlbums_Form .PhotoAlbums_Buttons { margin: 10px 0 18px; }
</style>
<div class="PhotoAlbums_Categories">
    <fieldset class="PhotoAlbums_Form">
        <legend>Category</legend>
        <asp:Label runat="server" AssociatedControlID="txtName" Text="Name" />
        <asp:TextBox ID="txtName" runat="server" CssClass="form-control" MaxLength="200" />
        <asp:Label runat="server" AssociatedControlID="ddlParent" Text="Parent category" />
        <cc:CustDropDownList ID="ddlParent" runat="server" CssClass="form-control" EditText="Top level" />
        <asp:Label runat="server" AssociatedControlID="txtFriendlyUrl" Text="Friendly URL" />
        <asp:TextBox ID="txtFriendlyUrl" runat="server" CssClass="form-control" MaxLength="200" placeholder="made from the name when left empty" />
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
                <asp:TextBox ID="txtSearch" runat="server" CssClass="form-control" placeholder="Search by name" />
                <span class="input-group-btn">
                    <asp:LinkButton ID="btnSearch" runat="server" CssClass="btn btn-default" OnClick="btnSearch_Click" Text="Search" />
                </span>
            </div>
        </div>
    </div>
    <asp:GridView ID="gvArticleList" runat="server" AutoGenerateColumns="false" AllowSorting="true" CssClass="table table-striped table-hover"
        GridLines="None" OnRowCreated="gvArticleList_RowCreated" OnRowDataBound="gvArticleList_RowDataBound" OnSorting="gvArticleList_Sorting">
        <Columns>
            <asp:TemplateField HeaderText="Name" SortExpression="Name">
                <ItemTemplate>
                    <asp:HyperLink ID="hlCategorie" runat="server" Target="_blank" />
                    <div class="PhotoAlbums_Mobile">
                        <asp:HyperLink ID="hlMobileEdit" runat="server" CssClass="btn btn-xs btn-default" Text="Edit" />
                        <asp:LinkButton ID="btnMobileRemove" runat="server" CssClass="btn btn-xs btn-danger" OnClick="btnRemove_Click" Text="Delete" />
                        <asp:LinkButton ID="lbMobileSortUp" runat="server" ToolTip="up" CssClass="btn btn-xs btn-default" OnClick="lbSort_Click" Text="&#9650;" />
                        <asp:LinkButton ID="lbMobileSortDown" runat="server" ToolTip="down" CssClass="btn btn-xs btn-default" OnClick="lbSort_Click" Text="&#9660;" />
                    </div>
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField HeaderText="Friendly URL" DataField="FriendlyUrl" SortExpression="FriendlyUrl" />
            <asp:TemplateField HeaderText="Sort" SortExpression="Sort">
                <ItemTemplate>
                    <span class="PhotoAlbums_Desktop">
                        <asp:LinkButton ID="lbSortUp" runat="server" ToolTip="up" CssClass="btn btn-xs btn-default" OnClick="lbSort_Click" Text="&#9650;" />
                        <asp:LinkButton ID="lbSortDown" runat="server" ToolTip="down" CssClass="btn btn-xs btn-default" OnClick="lbSort_Click" Text="&#9660;" />
                    </span>
                </ItemTemplate>
            </asp:TemplateField>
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
            <asp:Label ID="lblRecordCount" runat="server" CssClass="PhotoAlbums_RecordCount" />
        </div>
    </div>
</div>
