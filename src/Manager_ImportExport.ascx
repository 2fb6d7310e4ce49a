<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_ImportExport.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_ImportExport" %>
<div class="PhotoAlbums_ImportExport">
    <fieldset>
        <legend>Export</legend>
        <p>Download every album of this module, with its photos (as links), categories and the module's settings, as one XML file.</p>
        <asp:Button ID="cmdExportToXml" runat="server" CssClass="btn btn-primary" OnClick="cmdExportToXml_Click" Text="Export to XML" />
    </fieldset>
    <fieldset>
        <legend>Import</legend>
        <p>Add the albums, photos, categories and settings of an exported XML file to this module. The photos are downloaded from their links.</p>
        <asp:FileUpload ID="fuImportFormXml" runat="server" accept=".xml" />
        <asp:Button ID="cmdImportFormXml" runat="server" CssClass="btn btn-default" OnClick="cmdImportFormXml_Click" Text="Import from XML" />
    </fieldset>
</div>
