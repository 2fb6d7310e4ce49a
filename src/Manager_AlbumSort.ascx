<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_AlbumSort.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_AlbumSort" %>
<style type="text/css">
    #PhotoAlbums_SortList { list-style: none; padding: 0; }
    #PhotoAlbums_SortList li { border: 1px solid #ddd; margin: 4px 0; padding: 6px; background: #fafafa; cursor: move; }
    #PhotoAlbums_SortList li.dragging { opacity: 0.5; }
    #PhotoAlbums_SortList .PhotoAlbums_SortInfo { color: #888; margin-left: 12px; }
</style>
<div class="PhotoAlbums_AlbumSort">
    <p>Drag the published albums into the order they are shown in, or use the arrows, then save.</p>
    <ul id="PhotoAlbums_SortList">
        <asp:Repeater ID="RepeaterAlbums" runat="server" OnItemDataBound="RepeaterAlbums_ItemDataBound">
            <ItemTemplate>
                <li draggable="true" data-id='<%# Eval("ID") %>'>
                    <a href="#" class="btn btn-xs btn-default" data-move="-1">&#9650;</a>
                    <a href="#" class="btn btn-xs btn-default" data-move="1">&#9660;</a>
                    <strong><asp:Literal ID="liName" runat="server" /></strong>
                    <span class="PhotoAlbums_SortInfo">Photos: <asp:Literal ID="liPhotos" runat="server" /></span>
                    <span class="PhotoAlbums_SortInfo"><asp:Literal ID="liCategories" runat="server" /></span>
                </li>
            </ItemTemplate>
        </asp:Repeater>
    </ul>
    <asp:HiddenField ID="nestable_output" runat="server" />
    <asp:Button ID="cmdUpdate" runat="server" CssClass="btn btn-primary" OnClick="cmdUpdate_Click" OnClientClick="PhotoAlbums_SortOutput();" Text="Save" />
    <asp:Button ID="cmdCancel" runat="server" CssClass="btn btn-default" OnClick="cmdCancel_Click" Text="Cancel" />
</div>
<script type="text/javascript">
    // the order of the list as the page posts it: [{"ID":n},...], first shown first
    function PhotoAlbums_SortOutput() {
        var items = document.querySelectorAll('#PhotoAlbums_SortList li'), order = [];
        for (var i = 0; i < items.length; i++) order.push({ ID: parseInt(items[i].getAttribute('data-id'), 10) });
        document.querySelector('.PhotoAlbums_AlbumSort input[id$="nestable_output"]').value = JSON.stringify(order);
    }
    (function () {
        var list = document.getElementById('PhotoAlbums_SortList'), dragged = null;
        list.onclick = function (e) {
            var step = e.target.getAttribute('data-move');
            if (!step) return true;
            var li = e.target.parentNode;
            if (step < 0 && li.previousElementSibling) list.insertBefore(li, li.previousElementSibling);
            if (step > 0 && li.nextElementSibling) list.insertBefore(li.nextElementSibling, li);
            return false;
        };
        list.addEventListener('dragstart', function (e) { dragged = e.target; e.target.className = 'dragging'; e.dataTransfer.setData('text', ''); });
        list.addEventListener('dragend', function (e) { e.target.className = ''; dragged = null; });
        list.addEventListener('dragover', function (e) {
            e.preventDefault();
            var over = e.target;
            while (over && over.parentNode != list) over = over.parentNode;
            if (!dragged || !over || over == dragged) return;
            var rect = over.getBoundingClientRect();
            list.insertBefore(dragged, e.clientY > rect.top + rect.height / 2 ? over.nextSibling : over);
        });
    })();
</script>
