<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Option_AddThis.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Option_AddThis" %>
<%@ Register TagPrefix="dnn" TagName="Label" Src="~/controls/LabelControl.ascx" %>
<style type="text/css">
    .PhotoAlbums_Settings fieldset { margin: 0 0 14px; padding: 8px 12px; border: 1px solid #ddd; background: #fff; }
    .PhotoAlbums_Settings legend { font-weight: bold; padding: 0 4px; }
    .PhotoAlbums_Settings .form-group { margin: 6px 0; }
    .PhotoAlbums_Settings .form-group > label { display: inline-block; width: 240px; vertical-align: top; font-weight: bold; }
    .PhotoAlbums_Settings .form-control { display: inline-block; width: auto; min-width: 120px; }
    .PhotoAlbums_Settings .form-group table { display: inline-table; width: auto; border: 0; background: none; }
    .PhotoAlbums_Settings .form-group td { border: 0; padding: 3px 8px 3px 0; }
    .PhotoAlbums_Settings .form-group img { vertical-align: middle; }
</style>
<div class="PhotoAlbums_Settings">
    <fieldset>
        <legend>Sharing tool</legend>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plSharingToolEnable" ControlName="cbSharingToolEnable" />
            <asp:CheckBox ID="cbSharingToolEnable" runat="server" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plAddThisProfileID" ControlName="txtAddThisProfileID" />
            <asp:TextBox ID="txtAddThisProfileID" runat="server" CssClass="form-control" Width="300" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plSharingTool" ControlName="rblSharingTool" />
            <asp:RadioButtonList ID="rblSharingTool" runat="server" RepeatDirection="Vertical" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plCustomSharingTool" ControlName="txtCustomSharingTool" />
            <asp:TextBox ID="txtCustomSharingTool" runat="server" CssClass="form-control" TextMode="MultiLine" Rows="8" Columns="70" />
        </div>
    </fieldset>
    <asp:Button ID="cmdUpdate" runat="server" CssClass="btn btn-primary" OnClick="cmdUpdate_Click" Text="Save" />
    <asp:Button ID="cmdCancel" runat="server" CssClass="btn btn-default" OnClick="cmdCancel_Click" Text="Cancel" formnovalidate="formnovalidate" />
</div>
