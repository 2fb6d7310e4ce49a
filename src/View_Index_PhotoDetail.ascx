<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Index_PhotoDetail.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.View_Index_PhotoDetail" %>
<asp:Literal ID="liContent" runat="server" />
<asp:PlaceHolder ID="PhContent" runat="server" />
