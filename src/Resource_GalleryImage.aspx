<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Resource_GalleryImage1.aspx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Resource_GalleryImage1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Add photos</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:PlaceHolder ID="phGalleryImage" runat="server" />
    </form>
</body>
</html>
