<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Synchronize.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Library_Synchronize" %>
<div class="PhotoAlbums_Synchronize">
    <p><asp:HyperLink ID="hlReturnLibrary" runat="server" CssClass="btn btn-default" Text="&larr; Media library" /></p>
    <p>Copy files into this folder (for example by FTP), then synchronize them: they are added to the media library.</p>
    <ul>
        <li><asp:Label ID="labShowWebFolderPath" runat="server" /></li>
        <li><asp:Label ID="labShowFolderPath" runat="server" /></li>
    </ul>
    <p><asp:Label ID="labShowFileCount" runat="server" /></p>
    <asp:Literal ID="liShowFileList" runat="server" />
    <p><asp:Button ID="cmdSynchronizeFiles" runat="server" CssClass="btn btn-primary" OnClick="cmdSynchronizeFiles_Click" Text="Synchronize files" /></p>
</div>
