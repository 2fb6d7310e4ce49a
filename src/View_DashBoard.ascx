<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="View_DashBoard.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.View_DashBoard" %>
<asp:PlaceHolder ID="phScript" runat="server" />
<asp:Label ID="lblMessages" runat="server" CssClass="dnnFormMessage dnnFormInfo" Visible="false" />
<asp:Panel ID="plLicense" runat="server">
    <asp:PlaceHolder ID="phContainer" runat="server" />
</asp:Panel>
<asp:Panel ID="pnlTrial" runat="server" CssClass="PhotoAlbums_Trial" Visible="false">
    <asp:Literal ID="litTrial" runat="server" />
</asp:Panel>
