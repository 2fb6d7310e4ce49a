<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="License.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.License" %>
<%@ Register TagPrefix="dnn" TagName="Label" Src="~/controls/LabelControl.ascx" %>
<style type="text/css">
    .PhotoAlbums_License { padding: 8px 12px; border: 1px solid #ddd; background: #fff; }
    .PhotoAlbums_License .form-group { margin: 8px 0; }
    .PhotoAlbums_License .form-group > label { display: inline-block; width: 200px; vertical-align: top; font-weight: bold; }
    .PhotoAlbums_License .form-group > span, .PhotoAlbums_License .PhotoAlbums_Value { display: inline-block; }
    .PhotoAlbums_License .form-control { display: inline-block; width: 360px; font-family: monospace; }
</style>
<div class="PhotoAlbums_License">
    <div class="form-group">
        <dnn:Label runat="server" ResourceKey="plMachineKey" ControlName="txtMachineKey" />
        <asp:TextBox ID="txtMachineKey" runat="server" CssClass="form-control" ReadOnly="true" />
    </div>
    <div class="form-group">
        <dnn:Label runat="server" ResourceKey="plVersionStatus" />
        <span class="PhotoAlbums_Value"><asp:Literal ID="lblVersionStatusShow" runat="server" /></span>
    </div>
    <div class="form-group">
        <dnn:Label runat="server" ResourceKey="plBuyTime" ControlName="lblBuyTimeShow" />
        <asp:Label ID="lblBuyTimeShow" runat="server" />
    </div>
    <div class="form-group">
        <dnn:Label runat="server" ResourceKey="plExpirationTime" ControlName="lblExpirationTimeShow" />
        <asp:Label ID="lblExpirationTimeShow" runat="server" />
    </div>
    <div class="form-group">
        <dnn:Label runat="server" ResourceKey="plVerificationTime" ControlName="lblVerificationTimeShow" />
        <asp:Label ID="lblVerificationTimeShow" runat="server" />
    </div>
    <div class="form-group">
        <dnn:Label runat="server" ResourceKey="plReturnMessage" ControlName="lblReturnMessageShow" />
        <asp:Label ID="lblReturnMessageShow" runat="server" />
    </div>
    <asp:LinkButton ID="lbActive" runat="server" CssClass="btn btn-primary" OnClick="lbActive_Click" Text="Activate online" />
    <asp:LinkButton ID="lkbReturn" runat="server" CssClass="btn btn-default" OnClick="lkbReturn_Click" Text="Return" />
</div>
