<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="View_Index_AlbumList.cs" Inherits="NorteNor.Modules.PhotoAlbums.View_Index_AlbumList" %>
<asp:Literal ID="liContent" runat="server" />
<asp:PlaceHolder ID="PhContent" runat="server" />
