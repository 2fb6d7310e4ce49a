<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Resource_AlbumAuthors.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Resource_AlbumAuthors" %>
<div class="PhotoAlbums_AlbumAuthors">
    <asp:Repeater ID="RepeaterUsers" runat="server">
        <ItemTemplate>
            <a href="#" class="btn btn-default" data-id="<%# Eval("UserID") %>" data-name="<%# Server.HtmlEncode(Convert.ToString(Eval("DisplayName"))) %>" onclick="return ChooseAuthor(this);">
                <img src="<%# Server.HtmlEncode(ViewUserPic((DotNetNuke.Entities.Users.UserInfo)Container.DataItem)) %>" width="48" height="48" alt="" />
                <%# Server.HtmlEncode(Convert.ToString(Eval("DisplayName"))) %></a>
        </ItemTemplate>
    </asp:Repeater>
</div>
<script type="text/javascript">
    // The user clicked becomes the author in the album editor (this page's parent), and the box closes.
    function ChooseAuthor(link) {
        var editor = window.parent.document;
        var field = function (name) { return editor.querySelector('[id$="_' + name + '"]'); };
        field('hfAlbumAuthor').value = link.getAttribute('data-id');
        field('lbAlbumAuthor').textContent = link.getAttribute('data-name');
        field('imgAlbumAuthor').src = link.getElementsByTagName('img')[0].src;
        window.parent.PhotoList.Close();
        return false;
    }
</script>
