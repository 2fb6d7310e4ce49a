<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_AlbumList.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_AlbumList" %>
<style type="text/css">
    .PhotoAlbums_Mobile { display: none; }
    @media (max-width: 767px) { .PhotoAlbums_Mobile { display: block; } .PhotoAlbums_Desktop { display: none; } }
</style>
<div class="PhotoAlbums_AlbumList">
    <div class="row">
        <div class="col-sm-6">
            <asp:HyperLink ID="hlAddNewLink" runat="server" CssClass="btn btn-primary" Text="Add new album" />
            <asp:HyperLink ID="hlSortAlbums" runat="server" CssClass="btn btn-default" Text="Sort albums" />
        </div>
        <div class="col-sm-6 text-right">
            <div class="input-group">
                <asp:TextBox ID="txtSearch" runat="server" CssClass="form-control" placeholder="Search by title" />
                <span class="input-group-btn">
                    <asp:LinkButton ID="btnSearch" runat="server" CssClass="btn btn-default" OnClick="btnSearch_Click" Text="Search" />
                </span>
            </div>
        </div>
    </div>
    <div class="btn-group PhotoAlbums_Status">
        <asp:HyperLink ID="hlAllArticle" runat="server" CssClass="btn btn-default" />
        <asp:HyperLink ID="hlPublishedArticle" runat="server" CssClass="btn btn-default" />
        <asp:HyperLink ID="hlPendingArticle" runat="server" CssClass="btn btn-default" />
        <asp:HyperLink ID="hlDraftsArticle" runat="server" CssClass="btn btn-default" />
        <asp:HyperLink ID="hlRecycleBinArticle" runat="server" CssClass="btn btn-default" />
    </div>
    <asp:GridView ID="gvAlbumList" runat="server" AutoGenerateColumns="false" AllowSorting="true" CssClass="table table-striped table-hover"
        GridLines="None" OnRowCreated="gvAlbumList_RowCreated" OnRowDataBound="gvAlbumList_RowDataBound" OnSorting="gvAlbumList_Sorting">
        <Columns>
            <asp:TemplateField HeaderText="Title" SortExpression="Title">
                <ItemTemplate>
                    <asp:HyperLink ID="HLArticleTitle" runat="server" Target="_blank" />
                    <div class="PhotoAlbums_Mobile">
                        <asp:HyperLink ID="hlMobileEdit" runat="server" CssClass="btn btn-xs btn-default" Text="Edit" />
                        <asp:LinkButton ID="btnMobileRemove" runat="server" CssClass="btn btn-xs btn-danger" OnClick="btnRemove_Click" Text="Delete" />
                    </div>
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField HeaderText="Comments" DataField="CommentCount" SortExpression="CommentCount" />
            <asp:BoundField HeaderText="Views" DataField="ViewCount" SortExpression="ViewCount" />
            <asp:TemplateField HeaderText="Author" SortExpression="CreateUser" />
            <asp:TemplateField HeaderText="Publish time" SortExpression="PublishTime" />
            <asp:TemplateField HeaderText="End time" SortExpression="EndTime" />
            <asp:TemplateField HeaderText="Status" SortExpression="Status" />
            <asp:TemplateField HeaderText="Sort">
                <ItemTemplate>
                    <span class="PhotoAlbums_Desktop">
                        <asp:LinkButton ID="lbSortUp" runat="server" ToolTip="up" CssClass="btn btn-xs btn-default" OnClick="lbSort_Click" Text="&#9650;" />
                        <asp:LinkButton ID="lbSortDown" runat="server" ToolTip="down" CssClass="btn btn-xs btn-default" OnClick="lbSort_Click" Text="&#9660;" />
                    </span>
                    <span class="PhotoAlbums_Mobile">
                        <asp:LinkButton ID="lbMobileSortUp" runat="server" ToolTip="up" CssClass="btn btn-xs btn-default" OnClick="lbSort_Click" Text="&#9650;" />
                        <asp:LinkButton ID="lbMobileSortDown" runat="server" ToolTip="down" CssClass="btn btn-xs btn-default" OnClick="lbSort_Click" Text="&#9660;" />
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
                <asp:ListItem Value="1" Text="Publish" />
                <asp:ListItem Value="2" Text="Pending review" />
                <asp:ListItem Value="0" Text="Draft" />
                <asp:ListItem Value="4" Text="Recycle bin (deletes what is in it)" />
            </asp:DropDownList>
            <asp:Button ID="btnApply" runat="server" CssClass="btn btn-default" OnClick="btnApply_Click" Text="Apply" />
        </div>
        <div class="col-sm-6 text-right">
            <%-- pages; the code block sits in a place holder, so that the control's own Controls can still take an error message --%>
            <asp:PlaceHolder runat="server"><% for (int i = 1; RecordPages > 1 && i <= RecordPages; i++) { %>
            <a href="<%= CurrentUrl %>&amp;PageIndex=<%= i %>" class="btn btn-xs <%= i == PageIndex ? "btn-primary" : "btn-default" %>"><%= i %></a>
            <% } %></asp:PlaceHolder>
            <asp:Label ID="lblRecordCount" runat="server" CssClass="PhotoAlbums_RecordCount" />
        </div>
    </div>
</div>
<script type="text/javascript">
    // the header checkbox of the grid checks or clears every row's checkbox
    window.SelectAll = window.SelectAll || function () {
        var all = document.getElementById('CheckboxAll');
        var boxes = document.getElementsByName('Checkbox');
        for (var i = 0; i < boxes.length; i++) boxes[i].checked = all.checked;
    };
</script>
