<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_Library.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Library" %>
<style type="text/css">
    .PhotoAlbums_Mobile { display: none; }
    @media (max-width: 767px) { .PhotoAlbums_Mobile { display: block; } .PhotoAlbums_Desktop { display: none; } }
    .PhotoAlbums_Library img.PhotoAlbums_FileIcon { max-width: 60px; max-height: 40px; vertical-align: middle; margin-right: 6px; }
    #Library_Modal { display: none; position: fixed; z-index: 1050; left: 5%; top: 5%; width: 90%; height: 90%; background: #fff; border: 1px solid #888; box-shadow: 0 0 20px #888; }
    #Library_Modal iframe { width: 100%; height: 92%; border: 0; }
</style>
<div class="PhotoAlbums_Library">
    <div class="row">
        <div class="col-sm-6">
            <asp:HyperLink ID="hlAddNewLink" runat="server" CssClass="btn btn-primary" NavigateUrl="#" Text="Upload files" />
            <asp:HyperLink ID="hlSynchronizeFiles" runat="server" CssClass="btn btn-default" Text="Synchronize files" />
        </div>
        <div class="col-sm-6 text-right">
            <div class="input-group">
                <asp:TextBox ID="txtSearch" runat="server" CssClass="form-control" placeholder="Search by name" />
                <span class="input-group-btn">
                    <asp:LinkButton ID="btnSearch" runat="server" CssClass="btn btn-default" OnClick="btnSearch_Click" Text="Search" />
                </span>
            </div>
        </div>
    </div>
    <div class="btn-group PhotoAlbums_Status">
        <asp:HyperLink ID="hlFileMateAll" runat="server" CssClass="btn btn-default" />
        <asp:HyperLink ID="hlFileMateImage" runat="server" CssClass="btn btn-default" />
        <asp:HyperLink ID="hlFileMateZip" runat="server" CssClass="btn btn-default" />
        <asp:HyperLink ID="hlFileMateVideo" runat="server" CssClass="btn btn-default" />
        <asp:HyperLink ID="hlFileMateDoc" runat="server" CssClass="btn btn-default" />
    </div>
    <asp:GridView ID="gvCommentList" runat="server" AutoGenerateColumns="false" AllowSorting="true" CssClass="table table-striped table-hover"
        GridLines="None" OnRowCreated="gvCommentList_RowCreated" OnRowDataBound="gvCommentList_RowDataBound" OnSorting="gvCommentList_Sorting">
        <Columns>
            <asp:TemplateField HeaderText="File" SortExpression="Name">
                <ItemTemplate>
                    <asp:Image ID="imgFileName" runat="server" CssClass="PhotoAlbums_FileIcon" />
                    <asp:HyperLink ID="hlFileName" runat="server" Target="_blank" />
                    <asp:Label ID="lblFileExtension" runat="server" CssClass="label label-default" />
                    <div class="PhotoAlbums_Mobile">
                        <asp:HyperLink ID="hlMobileEdit" runat="server" CssClass="btn btn-xs btn-default" Text="Edit" />
                        <asp:LinkButton ID="btnMobileRemove" runat="server" CssClass="btn btn-xs btn-danger" OnClick="btnRemove_Click" Text="Delete" />
                    </div>
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Size" SortExpression="FileSize">
                <ItemTemplate><asp:Label ID="lblSize" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="User" SortExpression="LastUser" />
            <asp:TemplateField HeaderText="Date" SortExpression="LastTime" />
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
                <asp:ListItem Value="3" Text="Delete" />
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
<div id="Library_Modal">
    <div><a href="#" id="Library_Close" class="btn btn-xs btn-default" style="float:right">Close</a>&nbsp;</div>
    <iframe id="Library_Frame" src="about:blank"></iframe>
</div>
<script type="text/javascript">
    // The upload popup opens from the data-href link in a box; closing the box reloads the list with the new files.
    (function () {
        var modal = document.getElementById('Library_Modal'), frame = document.getElementById('Library_Frame');
        var links = document.querySelectorAll('.PhotoAlbums_Library [data-href]');
        for (var i = 0; i < links.length; i++) {
            links[i].onclick = function () { frame.src = this.getAttribute('data-href'); modal.style.display = 'block'; return false; };
        }
        document.getElementById('Library_Close').onclick = function () { window.location.reload(); return false; };
    })();
</script>
