<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="License_Top.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.License_Top" %>
<asp:HyperLink ID="hlVersion" runat="server" CssClass="btn" />
