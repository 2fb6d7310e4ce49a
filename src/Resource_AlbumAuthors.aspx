<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Resource_AlbumAuthors.aspx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Resource_AlbumAuthors1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Choose the author</title>
</head>
<body>
    <asp:PlaceHolder ID="phAlbumAuthors" runat="server" />
</body>
</html>
