<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Options.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Options" %>
<%@ Register TagPrefix="dnn" TagName="Label" Src="~/controls/LabelControl.ascx" %>
<style type="text/css">
    .PhotoAlbums_Settings fieldset { margin: 0 0 14px; padding: 8px 12px; border: 1px solid #ddd; background: #fff; }
    .PhotoAlbums_Settings legend { font-weight: bold; padding: 0 4px; }
    .PhotoAlbums_Settings .form-group { margin: 6px 0; }
    .PhotoAlbums_Settings .form-group > label { display: inline-block; width: 240px; vertical-align: top; font-weight: bold; }
    .PhotoAlbums_Settings .form-control { display: inline-block; width: auto; min-width: 120px; }
    .PhotoAlbums_Settings .form-group table { display: inline-table; width: auto; border: 0; background: none; }
    .PhotoAlbums_Settings .form-group td { border: 0; padding: 1px 8px 1px 0; }
    .PhotoAlbums_Settings .form-group img { vertical-align: middle; }
</style>
<div class="PhotoAlbums_Settings">
    <fieldset>
        <legend>Gallery and album page</legend>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plPageSize" ControlName="txtPageSize" />
            <asp:TextBox ID="txtPageSize" runat="server" CssClass="form-control" pattern="[1-9][0-9]*" inputmode="numeric" required="required" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plSortby" ControlName="ddlSortby" />
            <asp:DropDownList ID="ddlSortby" runat="server" CssClass="form-control" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plAlbumPageSize" ControlName="txtAlbumPageSize" />
            <asp:TextBox ID="txtAlbumPageSize" runat="server" CssClass="form-control" pattern="[0-9]+" inputmode="numeric" required="required" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plDisplayAlbumCover" ControlName="cbDisplayAlbumCover" />
            <asp:CheckBox ID="cbDisplayAlbumCover" runat="server" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plDisplayAuthor" ControlName="rblDisplayAuthor" />
            <asp:RadioButtonList ID="rblDisplayAuthor" runat="server" RepeatDirection="Horizontal" />
        </div>
    </fieldset>
    <fieldset>
        <legend>Authors and managers</legend>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plArticleCheck" ControlName="cbArticleCheck" />
            <asp:CheckBox ID="cbArticleCheck" runat="server" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plManagerModule" ControlName="cblManagerModule" />
            <asp:CheckBoxList ID="cblManagerModule" runat="server" RepeatDirection="Vertical" />
        </div>
    </fieldset>
    <fieldset>
        <legend>Avatars</legend>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plAvatarSize" ControlName="txtAvatarSize" />
            <asp:TextBox ID="txtAvatarSize" runat="server" CssClass="form-control" pattern="[1-9][0-9]*" inputmode="numeric" required="required" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plAvatarRating" ControlName="rblAvatarRating" />
            <asp:RadioButtonList ID="rblAvatarRating" runat="server" RepeatDirection="Vertical" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plDefaultAvatar" ControlName="rblDefaultAvatar" />
            <asp:RadioButtonList ID="rblDefaultAvatar" runat="server" RepeatDirection="Vertical" />
        </div>
    </fieldset>
    <fieldset>
        <legend>RSS feed</legend>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plFeedSize" ControlName="txtFeedSize" />
            <asp:TextBox ID="txtFeedSize" runat="server" CssClass="form-control" pattern="[1-9][0-9]*" inputmode="numeric" required="required" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plFeedExcerpt" ControlName="rblFeedExcerpt" />
            <asp:RadioButtonList ID="rblFeedExcerpt" runat="server" RepeatDirection="Horizontal" />
        </div>
    </fieldset>
    <fieldset>
        <legend>Sitemap</legend>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plSitemapUrl" />
            <asp:Literal ID="liSitemapUrl" runat="server" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plSitemapSize" ControlName="txtSitemapSize" />
            <asp:TextBox ID="txtSitemapSize" runat="server" CssClass="form-control" pattern="[0-9]+" inputmode="numeric" required="required" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plSitemapPriority" ControlName="txtSitemapPriority" />
            <asp:TextBox ID="txtSitemapPriority" runat="server" CssClass="form-control" required="required" pattern="0(\.[0-9]+)?|1(\.0+)?" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plSitemapChangefreq" ControlName="ddlSitemapChangefreq" />
            <asp:DropDownList ID="ddlSitemapChangefreq" runat="server" CssClass="form-control" />
        </div>
    </fieldset>
    <fieldset>
        <legend>Site search</legend>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plSearchable" ControlName="cbSearchable" />
            <asp:CheckBox ID="cbSearchable" runat="server" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plSearchableCount" ControlName="txtSearchableCount" />
            <asp:TextBox ID="txtSearchableCount" runat="server" CssClass="form-control" pattern="[0-9]+" inputmode="numeric" required="required" />
        </div>
    </fieldset>
    <fieldset>
        <legend>Ping service</legend>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plEnablePingService" ControlName="cbEnablePingService" />
            <asp:CheckBox ID="cbEnablePingService" runat="server" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plPingService" ControlName="txtPingService" />
            <asp:TextBox ID="txtPingService" runat="server" CssClass="form-control" Width="400" />
        </div>
    </fieldset>
    <asp:Button ID="cmdUpdate" runat="server" CssClass="btn btn-primary" OnClick="cmdUpdate_Click" Text="Save" />
    <asp:Button ID="cmdCancel" runat="server" CssClass="btn btn-default" OnClick="cmdCancel_Click" Text="Cancel" formnovalidate="formnovalidate" />
</div>
