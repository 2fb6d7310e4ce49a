<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_Comment.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Comment" %>
<style type="text/css">
    .PhotoAlbums_Form label { display: block; margin: 8px 0 3px; font-weight: bold; }
    .PhotoAlbums_Form .PhotoAlbums_Buttons { margin: 10px 0 18px; }
</style>
<div class="PhotoAlbums_Comment">
    <fieldset class="PhotoAlbums_Form">
        <legend>Comment</legend>
        <asp:Label runat="server" AssociatedControlID="txtTitle" Text="Title" />
        <asp:TextBox ID="txtTitle" runat="server" CssClass="form-control" MaxLength="200" />
        <asp:Label runat="server" AssociatedControlID="txtContentText" Text="Comment" />
        <asp:TextBox ID="txtContentText" runat="server" CssClass="form-control" TextMode="MultiLine" Rows="6" />
        <asp:Label runat="server" AssociatedControlID="txtUserName" Text="Name" />
        <asp:TextBox ID="txtUserName" runat="server" CssClass="form-control" MaxLength="200" />
        <asp:Label runat="server" AssociatedControlID="txtEmail" Text="E-mail" />
        <asp:TextBox ID="txtEmail" runat="server" CssClass="form-control" MaxLength="200" />
        <asp:Label runat="server" AssociatedControlID="txtWebSite" Text="Web site" />
        <asp:TextBox ID="txtWebSite" runat="server" CssClass="form-control" MaxLength="200" />
        <asp:Label runat="server" AssociatedControlID="ddlStatus" Text="Status" />
        <asp:DropDownList ID="ddlStatus" runat="server" CssClass="form-control" />
        <div class="PhotoAlbums_Buttons">
            <asp:Button ID="cmdUpdate" runat="server" CssClass="btn btn-primary" OnClick="cmdUpdate_Click" Text="Save" />
            <asp:Button ID="cmdCancel" runat="server" CssClass="btn btn-default" OnClick="cmdCancel_Click" Text="Cancel" CausesValidation="false" />
        </div>
    </fieldset>
</div>
