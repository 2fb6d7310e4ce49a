<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Skin_Style.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Skin_Style" %>
<div class="PhotoAlbums_Style">
    <p>The style sheet (Style.css) of the theme in use of the current skin.</p>
    <textarea id="txtContent" runat="server" class="form-control" rows="24" cols="100" spellcheck="false" style="max-width: 100%; font-family: monospace;"></textarea>
    <p>
        <asp:Button ID="cmdUpdate" runat="server" CssClass="btn btn-primary" OnClick="cmdUpdate_Click" Text="Save" />
        <asp:Button ID="cmdCancel" runat="server" CssClass="btn btn-default" OnClick="cmdCancel_Click" Text="Cancel" />
    </p>
</div>
