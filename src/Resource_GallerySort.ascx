<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Resource_GallerySort.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Resource_GallerySort" %>
<style type="text/css">
    .PhotoAlbums_Sort li { list-style: none; margin: 4px 0; padding: 4px; border: 1px solid #ddd; cursor: move; background: #fff; }
    .PhotoAlbums_Sort li img { max-height: 50px; max-width: 70px; vertical-align: middle; }
</style>
<ol id="PhotoAlbums_SortList" class="PhotoAlbums_Sort">
    <asp:Repeater ID="RepeaterFields" runat="server" OnItemDataBound="RepeaterFields_ItemDataBound">
        <ItemTemplate>
            <li draggable="true" data-id='<%# Eval("ID") %>'>
                <asp:Image ID="imgPicture" runat="server" />
                <asp:Literal ID="liName" runat="server" />
                <button type="button" data-move="-1">&#9650;</button><button type="button" data-move="1">&#9660;</button>
            </li>
        </ItemTemplate>
    </asp:Repeater>
</ol>
<asp:HiddenField ID="nestable_output" runat="server" />
<asp:Button ID="cmdUpdate" runat="server" CssClass="btn btn-primary" OnClick="cmdUpdate_Click" Text="Save order" />
<asp:HyperLink ID="cmdCancel" runat="server" CssClass="btn btn-default" NavigateUrl="javascript:void(0)" Text="Cancel"
    onclick="if (window.parent !== window &amp;&amp; window.parent.$) window.parent.$('#AddAlbums_Modal').modal('hide'); else history.back();" />
<script type="text/javascript">
    (function () {
        var list = document.getElementById('PhotoAlbums_SortList');
        var output = document.getElementById('<%= nestable_output.ClientID %>');
        var dragged = null;
        function save() {
            var items = list.getElementsByTagName('li'), order = [];
            for (var i = 0; i < items.length; i++) order.push({ ID: parseInt(items[i].getAttribute('data-id'), 10) });
            output.value = JSON.stringify(order);
        }
        list.addEventListener('dragstart', function (e) { dragged = e.target.closest('li'); e.dataTransfer.setData('text', ''); });
        list.addEventListener('dragover', function (e) { e.preventDefault(); });
        list.addEventListener('drop', function (e) {
            e.preventDefault();
            var target = e.target.closest('li');
            if (dragged && target && target !== dragged) {
                var after = e.clientY > target.getBoundingClientRect().top + target.offsetHeight / 2;
                list.insertBefore(dragged, after ? target.nextSibling : target);
                save();
            }
        });
        list.addEventListener('click', function (e) {
            var move = e.target.getAttribute('data-move');
            if (!move) return;
            var item = e.target.closest('li');
            if (move === '-1' && item.previousElementSibling) list.insertBefore(item, item.previousElementSibling);
            if (move === '1' && item.nextElementSibling) list.insertBefore(item.nextElementSibling, item);
            save();
        });
        save();
    })();
</script>
