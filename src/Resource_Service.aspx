<%@ Page Language="C#" AutoEventWireup="true" Inherits="NorteNor.Modules.PhotoAlbums.Resource_Service" %>
