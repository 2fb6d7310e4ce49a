<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_Skin_Install.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Skin_Install" %>
<div class="PhotoAlbums_SkinInstall">
    <h4>Install a skin</h4>
    <p>Choose a skin package (.zip) holding one skin folder, such as <code>Skin_02_Name/SkinDB.xml</code>, its templates and its <code>Themes</code>. It is unpacked into the folder Skins and then listed among the skins. A package whose files would leave that folder is refused; files of types the site refuses are left out and the rest is installed.</p>
    <p><asp:FileUpload ID="fuThemeFile" runat="server" accept=".zip" /></p>
    <p>
        <asp:Button ID="cmdUpdate" runat="server" CssClass="btn btn-primary" OnClick="cmdUpdate_Click" Text="Install" />
        <asp:Button ID="cmdCancel" runat="server" CssClass="btn btn-default" OnClick="cmdCancel_Click" Text="Cancel" />
    </p>
    <h4>Export the current skin</h4>
    <p>Download the skin in use, with its themes, as a package that this page can install again.</p>
    <p><asp:Button ID="cmdExport" runat="server" CssClass="btn btn-default" OnClick="cmdExport_Click" Text="Export" /></p>
</div>
