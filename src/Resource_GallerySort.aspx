<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Resource_GallerySort1.aspx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Resource_GallerySort1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Sort photos</title>
</head>
<body>
    <form id="form1" runat="server">
        <ul id="myTab4" runat="server" class="nav nav-tabs">
            <li id="liNavigation_sort" runat="server"><asp:HyperLink ID="hlNavigation_sort" runat="server" Text="Sort" /></li>
        </ul>
        <div class="tab-content">
            <asp:Panel ID="panel_tab3_example3" runat="server" CssClass="tab-pane">
                <asp:PlaceHolder ID="phGallerySort" runat="server" />
            </asp:Panel>
        </div>
    </form>
</body>
</html>
