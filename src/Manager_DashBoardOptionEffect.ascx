<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_DashBoardOptionEffect.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_DashBoardOptionEffect" %>
<fieldset>
    <legend>Data shown</legend>
    <div class="form-group">
        <label>Number of items (0: all):</label>
        <asp:TextBox ID="txtDisplaySize" runat="server" CssClass="form-control" Width="100" />
    </div>
    <div class="form-group">
        <label>Show:</label>
        <asp:RadioButtonList ID="rblDataListType" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"
            AutoPostBack="true" OnSelectedIndexChanged="rblDataListType_SelectedIndexChanged" />
    </div>
    <div id="divChooseCategories" runat="server" class="form-group">
        <label>Albums of the categories:</label>
        <asp:ListBox ID="lboxChooseCategories" runat="server" SelectionMode="Multiple" Rows="6" CssClass="form-control" />
    </div>
    <div id="divSequence" runat="server" class="form-group">
        <label>Order:</label>
        <asp:RadioButtonList ID="rblSequence" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
    </div>
    <div id="divAlbumsDisplay" runat="server" class="form-group">
        <label>Albums shown:</label>
        <asp:RadioButtonList ID="rblAlbumsDisplay" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
    </div>
    <div id="divChooseAlbum" runat="server" class="form-group">
        <label>Photos of the albums:</label>
        <asp:ListBox ID="lboxChooseAlbum" runat="server" SelectionMode="Multiple" Rows="6" CssClass="form-control" />
    </div>
</fieldset>
