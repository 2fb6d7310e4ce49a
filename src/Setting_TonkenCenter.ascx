<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Setting_TonkenCenter.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Setting_TonkenCenter" %>
<%-- The tabbed back office under DNN's control key "Manager": a tab per area, the area's links and the control of the token. --%>
<style type="text/css">
    .PhotoAlbums_TokenCenter .PhotoAlbums_TokenCenter_Top { padding: 6px 10px; margin-bottom: 8px; background: #2d3e50; color: #fff; }
    .PhotoAlbums_TokenCenter .PhotoAlbums_TokenCenter_Top a { color: #fff; }
    .PhotoAlbums_TokenCenter .PhotoAlbums_TokenCenter_Top > span { margin-right: 14px; }
    .PhotoAlbums_TokenCenter .PhotoAlbums_TokenCenter_Back { float: right; }
    .PhotoAlbums_TokenCenter .ui-tabs-nav { list-style: none; margin: 0; padding: 0; border-bottom: 1px solid #bbb; }
    .PhotoAlbums_TokenCenter .ui-tabs-nav li { display: inline-block; margin: 0 2px -1px 0; border: 1px solid #bbb; background: #eee; }
    .PhotoAlbums_TokenCenter .ui-tabs-nav li.ui-tabs-selected { background: #fff; border-bottom-color: #fff; font-weight: bold; }
    .PhotoAlbums_TokenCenter .ui-tabs-nav li a { display: block; padding: 6px 12px; }
    .PhotoAlbums_TokenCenter .ui-tabs-panel { border: 1px solid #bbb; border-top: 0; padding: 10px; }
    .PhotoAlbums_TokenCenter .ui-tabs-hide { display: none; }
    .PhotoAlbums_TokenCenter .link_button { display: inline-block; margin-bottom: 10px; }
    .PhotoAlbums_TokenCenter .link_button.ChildCurrent { font-weight: bold; text-decoration: underline; }
</style>
<asp:Literal ID="liDisplayAdmin" runat="server" />
<asp:PlaceHolder ID="phScript" runat="server" />
<div class="PhotoAlbums_TokenCenter">
    <asp:Panel ID="plLicense" runat="server" CssClass="PhotoAlbums_TokenCenter_Top">
        <span><strong><asp:Literal ID="litModuleTitle" runat="server" /></strong></span>
        <span><asp:Label ID="lblVersionBy" runat="server" Text="Version" /> <asp:Literal ID="litModuleVersion" runat="server" /> <asp:Literal ID="litUpdateVersion" runat="server" /></span>
        <span class="displayadmin"><asp:Label ID="Label2" runat="server" Text="Edition:" /> <asp:Literal ID="litLicense" runat="server" /></span>
        <span class="displayadmin"><asp:Label ID="Label4" runat="server" Text="Skin:" /> <asp:Label ID="lblSkinName" runat="server" /></span>
        <span class="displayadmin"><asp:Label ID="Label5" runat="server" Text="Effect:" /> <asp:Label ID="lblEffectName" runat="server" /></span>
        <span class="displayadmin"><a href="<%= EditUrl("", "", "Manager", "Token=License") %>"><asp:Label ID="lblBuyIt" runat="server" Text="Licence" /></a></span>
        <asp:LinkButton ID="lbBack" runat="server" CssClass="PhotoAlbums_TokenCenter_Back" OnClick="lbBack_Click"><asp:Label ID="lblBack" runat="server" Text="&larr; Back to the site" /></asp:LinkButton>
    </asp:Panel>
    <asp:Panel ID="pnlTrial" runat="server" Visible="false"><asp:Literal ID="litTrial" runat="server" /></asp:Panel>
    <asp:Label ID="lblMessages" runat="server" CssClass="NormalRed" Visible="false" />
    <asp:Label ID="lblMessage" runat="server" CssClass="manager-messages" Visible="false" />
    <div class="ui-tabs ui-widget ui-widget-content ui-corner-all">
        <ul class="ui-tabs-nav ui-helper-reset ui-helper-clearfix ui-widget-header ui-corner-all">
            <asp:Literal ID="LiJqueryTabs" runat="server" />
        </ul>
        <asp:Repeater ID="rpJqueryPanels" runat="server" OnItemDataBound="rpJqueryPanels_OnItemDataBound">
            <ItemTemplate><asp:Literal ID="LiContainer" runat="server"><div class="ui-tabs-panel ui-tabs-hide"></asp:Literal><asp:PlaceHolder ID="phContainer" runat="server" /></div>
            </ItemTemplate>
        </asp:Repeater>
    </div>
</div>
