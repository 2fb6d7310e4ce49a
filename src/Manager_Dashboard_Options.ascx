<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_Dashboard_Options.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Dashboard_Options" %>
<div class="PhotoAlbums_Options">
    <h4><asp:Label ID="lblEffectName" runat="server" /></h4>
    <p><asp:Label ID="lblEffectDescription" runat="server" /></p>
    <div class="PhotoAlbums_Theme">
        <label>Theme:</label>
        <asp:DropDownList ID="ddlThemeName" runat="server" CssClass="form-control" onchange="PhotoAlbums_ThemePreview(this)" />
        <asp:HiddenField ID="hfThemeThumbnails" runat="server" />
        <p><asp:Image ID="imgThemeThumbnails" runat="server" Width="240" AlternateText="" /></p>
    </div>
    <div class="PhotoAlbums_Data">
        <asp:PlaceHolder ID="PhContent" runat="server" />
    </div>
    <div id="divOptions" runat="server" visible="false">
        <asp:Repeater ID="RepeaterGroup" runat="server" OnItemDataBound="RepeaterGroup_ItemDataBound">
            <ItemTemplate>
                <fieldset>
                    <legend><%# Eval("Key") %></legend>
                    <asp:Repeater ID="RepeaterOptions" runat="server" OnItemDataBound="RepeaterOptions_ItemDataBound">
                        <ItemTemplate>
                            <div class="form-group">
                                <asp:Literal ID="liTitle" runat="server" />
                                <asp:PlaceHolder ID="ThemePH" runat="server" />
                                <div class="help-block"><asp:Literal ID="liHelp" runat="server" /></div>
                            </div>
                        </ItemTemplate>
                    </asp:Repeater>
                </fieldset>
            </ItemTemplate>
        </asp:Repeater>
    </div>
    <p>
        <asp:Button ID="cmdUpdate" runat="server" CssClass="btn btn-primary" OnClick="cmdUpdate_Click" Text="Save" />
        <asp:Button ID="cmdCancel" runat="server" CssClass="btn btn-default" OnClick="cmdCancel_Click" Text="Cancel" />
    </p>
</div>
<script type="text/javascript">
    // the preview of the theme chosen (the list's values are the preview images)
    function PhotoAlbums_ThemePreview(list) {
        var box = list.parentNode, img = box.getElementsByTagName('img')[0], hidden = box.querySelector('input[type=hidden]');
        if (img) { img.src = list.value; img.title = list.options[list.selectedIndex].text; }
        if (hidden) hidden.value = list.value;
    }
</script>
