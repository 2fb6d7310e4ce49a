<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_Dashboard_EffectInstall.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Dashboard_EffectInstall" %>
<div class="PhotoAlbums_ThemeInstall">
    <h4>Install a theme of the current effect</h4>
    <p>Choose a theme package (.zip) with the theme's files at its root: <code>Style.css</code> and the preview <code>image.jpg</code>. It becomes the theme named after the zip file (<code>Blue.zip</code> gives the theme Blue). A package whose files would leave the theme folder, or whose file types the site refuses, is refused.</p>
    <p><asp:FileUpload ID="fuThemeFile" runat="server" accept=".zip" /></p>
    <p>
        <asp:Button ID="cmdUpdate" runat="server" CssClass="btn btn-primary" OnClick="cmdUpdate_Click" Text="Install" />
        <asp:Button ID="cmdCancel" runat="server" CssClass="btn btn-default" OnClick="cmdCancel_Click" Text="Cancel" />
    </p>
</div>
