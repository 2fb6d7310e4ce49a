<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_Option_SEO.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Option_SEO" %>
<%@ Register TagPrefix="dnn" TagName="Label" Src="~/controls/LabelControl.ascx" %>
<style type="text/css">
    .PhotoAlbums_Settings fieldset { margin: 0 0 14px; padding: 8px 12px; border: 1px solid #ddd; background: #fff; }
    .PhotoAlbums_Settings legend { font-weight: bold; padding: 0 4px; }
    .PhotoAlbums_Settings .form-group { margin: 6px 0; }
    .PhotoAlbums_Settings .form-group > label { display: inline-block; width: 240px; vertical-align: top; font-weight: bold; }
    .PhotoAlbums_Settings .form-control { display: inline-block; width: auto; min-width: 120px; }
    .PhotoAlbums_Settings .form-group table { display: inline-table; width: auto; border: 0; background: none; }
    .PhotoAlbums_Settings .form-group td { border: 0; padding: 1px 8px 1px 0; }
</style>
<div class="PhotoAlbums_Settings">
    <fieldset>
        <legend>Search engines</legend>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plUrlParameterName" ControlName="txtUrlParameterName" />
            <asp:TextBox ID="txtUrlParameterName" runat="server" CssClass="form-control" MaxLength="50" required="required" pattern="[A-Za-z][A-Za-z0-9_]*" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plSeoTitle" ControlName="rblSeoTitle" />
            <asp:RadioButtonList ID="rblSeoTitle" runat="server" RepeatDirection="Horizontal" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plFriendlyUrl" ControlName="rblFriendlyUrl" />
            <asp:RadioButtonList ID="rblFriendlyUrl" runat="server" RepeatDirection="Horizontal" />
        </div>
    </fieldset>
    <asp:Button ID="cmdUpdate" runat="server" CssClass="btn btn-primary" OnClick="cmdUpdate_Click" Text="Save" />
    <asp:Button ID="cmdCancel" runat="server" CssClass="btn btn-default" OnClick="cmdCancel_Click" Text="Cancel" formnovalidate="formnovalidate" />
</div>
