<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_DashBoardOptionDisplaySize.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_DashBoardOptionDisplaySize" %>
<fieldset>
    <legend>Data shown</legend>
    <div class="form-group">
        <label>Number of items (0: all):</label>
        <asp:TextBox ID="txtDisplaySize" runat="server" CssClass="form-control" Width="100" />
    </div>
</fieldset>
