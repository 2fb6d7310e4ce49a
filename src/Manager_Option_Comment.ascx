<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_Option_Comment.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Option_Comment" %>
<%@ Register TagPrefix="dnn" TagName="Label" Src="~/controls/LabelControl.ascx" %>
<style type="text/css">
    .PhotoAlbums_Settings fieldset { margin: 0 0 14px; padding: 8px 12px; border: 1px solid #ddd; background: #fff; }
    .PhotoAlbums_Settings legend { font-weight: bold; padding: 0 4px; }
    .PhotoAlbums_Settings .form-group { margin: 6px 0; }
    .PhotoAlbums_Settings .form-group > label { display: inline-block; width: 240px; vertical-align: top; font-weight: bold; }
    .PhotoAlbums_Settings .form-control { display: inline-block; width: auto; min-width: 120px; }
    .PhotoAlbums_Settings .form-group table { display: inline-table; width: auto; border: 0; background: none; }
    .PhotoAlbums_Settings .form-group td { border: 0; padding: 1px 8px 1px 0; }
    .PhotoAlbums_Settings .PhotoAlbums_Filters { margin: 6px 0 10px; }
    .PhotoAlbums_Settings .PhotoAlbums_Filters input[type=image] { width: 24px; height: 24px; vertical-align: middle; }
</style>
<div class="PhotoAlbums_Settings">
    <fieldset>
        <legend>Comments</legend>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plEnabledComment" ControlName="rblEnabledComment" />
            <asp:RadioButtonList ID="rblEnabledComment" runat="server" RepeatDirection="Horizontal" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plLoginComment" ControlName="rblLoginComment" />
            <asp:RadioButtonList ID="rblLoginComment" runat="server" RepeatDirection="Horizontal" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plNumberComments" ControlName="txtNumberComments" />
            <asp:TextBox ID="txtNumberComments" runat="server" CssClass="form-control" pattern="[1-9][0-9]*" inputmode="numeric" required="required" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plCommentInitialstate" ControlName="ddlCommentInitialstate" />
            <asp:DropDownList ID="ddlCommentInitialstate" runat="server" CssClass="form-control" />
        </div>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plCommentNotification" ControlName="rblCommentNotification" />
            <asp:RadioButtonList ID="rblCommentNotification" runat="server" RepeatDirection="Horizontal" />
        </div>
    </fieldset>
    <fieldset>
        <legend>Anti-spam service</legend>
        <div class="form-group">
            <dnn:Label runat="server" ResourceKey="plEnabledAnti_spamServices" ControlName="rblEnabledAnti_spamServices" />
            <asp:RadioButtonList ID="rblEnabledAnti_spamServices" runat="server" RepeatDirection="Horizontal" />
        </div>
        <div class="PhotoAlbums_Filters">
            <asp:GridView ID="gvFilterServices" runat="server" AutoGenerateColumns="false" GridLines="None" CssClass="table"
                OnRowDataBound="gvFilterServices_RowDataBound">
                <Columns>
                    <asp:TemplateField HeaderText="In use">
                        <ItemTemplate>
                            <asp:CheckBox ID="cbEnabled" runat="server" Enabled="false" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField HeaderText="Service" DataField="FilterName" />
                    <asp:BoundField HeaderText="Checked" DataField="CheckCount" />
                    <asp:BoundField HeaderText="Spam" DataField="SpamCount" />
                    <asp:BoundField HeaderText="Errors" DataField="ErrorCount" />
                    <asp:TemplateField HeaderText="Actions">
                        <ItemTemplate>
                            <asp:ImageButton ID="imbEnabled" runat="server" OnCommand="imbEnabled_Command" formnovalidate="formnovalidate" AlternateText="Use this service" ToolTip="Use this service" />
                            <asp:ImageButton ID="imbRefresh" runat="server" OnCommand="imbRefresh_Command" formnovalidate="formnovalidate" ImageUrl='<%# ModulePath + "Resource/images/Refresh.png" %>'
                                AlternateText="Reset the counters" ToolTip="Reset the counters" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </div>
        <asp:Panel ID="FilterServicesPanel" runat="server" Visible="false">
            <asp:Panel ID="palAkismetFilterApiKey" runat="server" Visible="false">
                <div class="form-group">
                    <dnn:Label runat="server" ResourceKey="plApiKey" ControlName="txtApiKey" />
                    <asp:TextBox ID="txtApiKey" runat="server" CssClass="form-control" Width="300" />
                </div>
                <div class="form-group">
                    <dnn:Label runat="server" ResourceKey="plSiteURL" ControlName="txtSiteURL" />
                    <asp:TextBox ID="txtSiteURL" runat="server" CssClass="form-control" Width="300" />
                </div>
            </asp:Panel>
        </asp:Panel>
    </fieldset>
    <asp:Button ID="cmdUpdate" runat="server" CssClass="btn btn-primary" OnClick="cmdUpdate_Click" Text="Save" />
    <asp:Button ID="cmdCancel" runat="server" CssClass="btn btn-default" OnClick="cmdCancel_Click" Text="Cancel" formnovalidate="formnovalidate" />
</div>
