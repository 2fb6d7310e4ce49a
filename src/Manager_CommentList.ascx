<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_CommentList.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_CommentList" %>
<style type="text/css">
    .PhotoAlbums_Mobile { display: none; }
    @media (max-width: 767px) { .PhotoAlbums_Mobile { display: block; } .PhotoAlbums_Desktop { display: none; } }
    .PhotoAlbums_CommentList .PhotoAlbums_CommentAlbum { display: block; margin-top: 4px; font-size: 12px; }
    .PhotoAlbums_CommentList .active { background: #e8f0f8; font-weight: bold; }
</style>
<div class="PhotoAlbums_CommentList">
    <div class="row">
        <div class="col-sm-6">
            <asp:HyperLink ID="hlLinkCommentSettings" runat="server" CssClass="btn btn-default" Text="Comment settings" />
        </div>
        <div class="col-sm-6 text-right">
            <div class="input-group">
                <asp:TextBox ID="txtSearch" runat="server" CssClass="form-control" placeholder="Search comments" />
                <span class="input-group-btn">
                    <asp:LinkButton ID="btnSearch" runat="server" CssClass="btn btn-default" OnClick="btnSearch_Click" Text="Search" />
                </span>
            </div>
        </div>
    </div>
    <div class="btn-group PhotoAlbums_Status">
        <asp:HyperLink ID="hlAllComments" runat="server" CssClass="btn btn-default" />
        <asp:HyperLink ID="hlApprovedComment" runat="server" CssClass="btn btn-default" />
        <asp:HyperLink ID="hlPendingComment" runat="server" CssClass="btn btn-default" />
        <asp:HyperLink ID="hlSpamComment" runat="server" CssClass="btn btn-default" />
        <asp:HyperLink ID="hlRecycleBinComment" runat="server" CssClass="btn btn-default" Visible="false" />
    </div>
    <asp:GridView ID="gvCommentList" runat="server" AutoGenerateColumns="false" AllowSorting="true" CssClass="table table-striped table-hover"
        GridLines="None" OnRowCreated="gvCommentList_RowCreated" OnRowDataBound="gvCommentList_RowDataBound" OnSorting="gvCommentList_Sorting">
        <Columns>
            <asp:TemplateField HeaderText="Comment" SortExpression="Title">
                <ItemTemplate>
                    <asp:Label ID="lblContent" runat="server" />
                    <asp:HyperLink ID="HLCommentTitle" runat="server" CssClass="PhotoAlbums_CommentAlbum" />
                    <div class="PhotoAlbums_Mobile">
                        <asp:HyperLink ID="hlMobileEdit" runat="server" CssClass="btn btn-xs btn-default" Text="Edit" />
                        <asp:LinkButton ID="btnMobileRemove" runat="server" CssClass="btn btn-xs btn-danger" OnClick="btnRemove_Click" Text="Delete" />
                    </div>
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="User" SortExpression="UserName" />
            <asp:TemplateField HeaderText="Date" SortExpression="CreateTime" />
            <asp:TemplateField HeaderText="Status" SortExpression="Status" />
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
                <asp:ListItem Value="1" Text="Approve" />
                <asp:ListItem Value="0" Text="Mark as pending" />
                <asp:ListItem Value="2" Text="Mark as spam" />
                <asp:ListItem Value="3" Text="Delete" />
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
