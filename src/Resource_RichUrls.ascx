<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Resource_RichUrls.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Resource_RichUrls" %>
<asp:TextBox ID="txtUrl" runat="server" CssClass="form-control" />
