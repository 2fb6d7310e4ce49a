<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="View_Calendar.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.View_Calendar" %>
<asp:Literal ID="liContent" runat="server" />
<asp:HiddenField ID="hfDatepicker" runat="server" />
<asp:Button ID="SearchButton" runat="server" OnClick="SearchButton_Click" style="display:none" />
<div class="PhotoAlbums_Calendar">
    <input type="date" value="<%= Calendar.ToString("yyyy-MM-dd") %>" onchange="document.getElementById('<%= hfDatepicker.ClientID %>').value = this.value; document.getElementById('<%= SearchButton.ClientID %>').click();" />
</div>
