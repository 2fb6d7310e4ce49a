<%@ WebHandler Language="C#" CodeBehind="Resource_jQueryFileUploadHandler.ashx.cs" Class="NorteNor.Modules.PhotoAlbums.Resource_jQueryFileUploadHandler" %>
