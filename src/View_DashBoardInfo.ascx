<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="View_DashBoardInfo.cs" Inherits="NorteNor.Modules.PhotoAlbums.View_DashBoardInfo" %>
<asp:Literal ID="liContent" runat="server" />
<asp:PlaceHolder ID="PhContent" runat="server" />
