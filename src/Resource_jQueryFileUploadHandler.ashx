<%@ WebHandler Language="C#" CodeBehind="Reourse_jQueryFileUploadHandler.ashx.cs" Class="NorteNor.Modules.PhotoAlbums.Resource_jQueryFileUploadHandler" %>
