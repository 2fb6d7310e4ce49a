<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Resource_jQueryFileUpload.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Resource_jQueryFileUpload" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Upload files</title>
</head>
<body>
    <asp:PlaceHolder ID="phDropzoneUpload" runat="server" />
</body>
</html>
