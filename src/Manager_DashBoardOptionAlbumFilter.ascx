<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_DashBoardOptionAlbumFilter.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_DashBoardOptionAlbumFilter" %>
<fieldset>
    <legend>Data shown</legend>
    <div class="form-group">
        <label>Number of albums (0: all):</label>
        <asp:TextBox ID="txtDisplaySize" runat="server" CssClass="form-control" Width="100" />
    </div>
    <div id="divChooseCategories" runat="server" class="form-group">
        <label>Albums of the categories:</label>
        <asp:ListBox ID="lboxChooseCategories" runat="server" SelectionMode="Multiple" Rows="6" CssClass="form-control" />
    </div>
    <div id="divSequence" runat="server" class="form-group">
        <label>Ranked by:</label>
        <asp:RadioButtonList ID="rblSequence" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
    </div>
</fieldset>
