<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Index_AlbumDetail.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.View_Index_AlbumDetail" %>
<asp:HiddenField ID="hfReply_ID" runat="server" />
<asp:HiddenField ID="hfReply_UserName" runat="server" />
<asp:Literal ID="liContent" runat="server" />
<asp:Button ID="SubmitButton" runat="server" OnClick="SubmitButton_Click" style="display:none" />
