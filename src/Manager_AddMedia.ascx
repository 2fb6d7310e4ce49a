<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_AddMedia.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_AddMedia" %>
<style type="text/css">
    .PhotoAlbums_Form label { display: block; margin: 8px 0 3px; font-weight: bold; }
    .PhotoAlbums_Form .PhotoAlbums_Buttons { margin: 10px 0 18px; }
</style>
<div class="PhotoAlbums_AddMedia">
    <fieldset class="PhotoAlbums_Form">
        <legend>Media</legend>
        <asp:Label runat="server" AssociatedControlID="txtName" Text="Name" />
        <asp:TextBox ID="txtName" runat="server" CssClass="form-control" MaxLength="200" />
        <asp:Label runat="server" AssociatedControlID="txtTitle" Text="Title" />
        <asp:TextBox ID="txtTitle" runat="server" CssClass="form-control" MaxLength="200" />
        <asp:Label runat="server" AssociatedControlID="txtDescription" Text="Description" />
        <asp:TextBox ID="txtDescription" runat="server" CssClass="form-control" TextMode="MultiLine" Rows="4" />
        <div class="PhotoAlbums_Buttons">
            <asp:Button ID="cmdUpdate" runat="server" CssClass="btn btn-primary" OnClick="cmdUpdate_Click" Text="Save" />
            <asp:Button ID="cmdCancel" runat="server" CssClass="btn btn-default" OnClick="cmdCancel_Click" Text="Cancel" CausesValidation="false" />
        </div>
    </fieldset>
</div>
