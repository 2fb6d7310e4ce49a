<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Index_Manager.aspx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Index_Manager" %>
<%@ Register TagPrefix="dnn" Namespace="DotNetNuke.Common.Controls" Assembly="DotNetNuke" %>
<asp:Literal ID="skinDocType" runat="server"><!DOCTYPE html></asp:Literal>
<html>
<head id="Head" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <meta id="MetaRefresh" runat="server" http-equiv="Refresh" name="Refresh" visible="false" />
    <meta id="MetaDescription" runat="server" name="DESCRIPTION" content="" />
    <meta id="MetaKeywords" runat="server" name="KEYWORDS" content="" />
    <meta id="MetaCopyright" runat="server" name="COPYRIGHT" content="" />
    <meta id="MetaGenerator" runat="server" name="GENERATOR" content="DotNetNuke" />
    <meta id="MetaAuthor" runat="server" name="AUTHOR" content="" />
    <meta id="MetaRobots" runat="server" name="ROBOTS" content="NOINDEX, NOFOLLOW" />
    <title>Manager</title>
    <link href="Resource/manager/manager.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="Resource/manager/manager.js"></script>
    <style id="StylePlaceholder" runat="server"></style>
    <asp:PlaceHolder ID="CSS" runat="server" />
</head>
<body id="Body" runat="server" class="manager">
    <dnn:Form ID="Form" runat="server" enctype="multipart/form-data">
        <asp:Label ID="SkinError" runat="server" CssClass="NormalRed" Visible="false" />
        <div class="manager-header">
            <asp:HyperLink ID="hlHome" runat="server" CssClass="manager-home" Text="&larr; Site" />
            <span class="manager-title"><asp:Literal ID="litModuleTitle" runat="server" /></span>
            <span class="manager-version"><asp:Literal ID="litModuleVersion" runat="server" /></span>
            <asp:HyperLink ID="hlModuleLink" runat="server" CssClass="manager-update"><asp:Literal ID="litUpdateVersion" runat="server" /></asp:HyperLink>
            <span class="manager-links">
                <asp:PlaceHolder ID="phLicense" runat="server" />
                <asp:HyperLink ID="hlBuyIt" runat="server" Visible="false" />
                <asp:HyperLink ID="hlDocumentation" runat="server" Visible="false" />
                <asp:HyperLink ID="hlHelp" runat="server" Visible="false" />
            </span>
        </div>
        <div class="manager-main">
            <div class="manager-sidebar">
                <ul class="main-navigation-menu">
                    <asp:Literal ID="liLeftMenu" runat="server" />
                </ul>
            </div>
            <div class="manager-content">
                <asp:Label ID="lblMessage" runat="server" CssClass="manager-messages" Visible="false" />
                <asp:PlaceHolder ID="phContainer" runat="server" />
            </div>
        </div>
        <div class="manager-footer"><asp:Label ID="lblTitle_Copyright" runat="server" /></div>
        <input id="ScrollTop" runat="server" name="ScrollTop" type="hidden" />
        <input id="__dnnVariable" runat="server" name="__dnnVariable" type="hidden" />
    </dnn:Form>
</body>
</html>
