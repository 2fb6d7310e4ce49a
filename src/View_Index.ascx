<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="View_Index.cs" Inherits="NorteNor.Modules.PhotoAlbums.View_Index" %>
<asp:PlaceHolder ID="phScript" runat="server" />
<asp:Panel ID="panNavigation" runat="server" CssClass="PhotoAlbums_Navigation">
    <asp:HyperLink ID="hlManager" runat="server" CssClass="dnnSecondaryAction" Text="Manage" />
    <asp:HyperLink ID="hlAddNew" runat="server" CssClass="dnnSecondaryAction" Text="Add album" />
    <asp:HyperLink ID="hlLicense" runat="server" CssClass="dnnSecondaryAction" Text="License" />
</asp:Panel>
<asp:Label ID="lblMessages" runat="server" CssClass="dnnFormMessage dnnFormInfo" Visible="false" />
<asp:Panel ID="plLicense" runat="server">
    <asp:PlaceHolder ID="phContainer" runat="server" />
</asp:Panel>
<asp:Panel ID="pnlTrial" runat="server" CssClass="PhotoAlbums_Trial" Visible="false">
    <asp:Literal ID="litTrial" runat="server" />
</asp:Panel>
