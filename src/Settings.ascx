<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Settings.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Settings" %>
<%@ Register TagPrefix="dnn" TagName="Label" Src="~/controls/LabelControl.ascx" %>
<div class="dnnForm">
    <div class="dnnFormItem">
        <dnn:Label ID="plModule" runat="server" ControlName="ddlModule" Suffix=":" />
        <asp:DropDownList ID="ddlModule" runat="server" />
    </div>
</div>
