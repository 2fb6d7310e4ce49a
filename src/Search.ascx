<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Search.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.View_Search" %>
<asp:Literal ID="liContent" runat="server" />
<asp:Button ID="SearchButton" runat="server" OnClick="SearchButton_Click" style="display:none" />
