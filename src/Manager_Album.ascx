<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Manager_Album.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Manager_Album" %>
<style type="text/css">
    .PhotoAlbums_Album .form-group { margin-bottom: 10px; }
    .PhotoAlbums_Album .form-group > label { display: block; font-weight: bold; }
    .PhotoAlbums_Album .form-control { width: 100%; box-sizing: border-box; }
    #PhotoList_Items .PhotoList_Item { display: inline-block; vertical-align: top; width: 220px; margin: 4px; padding: 4px; border: 1px solid #ddd; }
    #PhotoList_Items img { max-width: 200px; max-height: 200px; display: block; }
    #PhotoAlbums_TagSuggest { border: 1px solid #ccc; background: #fff; display: none; }
    #PhotoAlbums_TagSuggest a { display: block; padding: 2px 6px; cursor: pointer; }
    #AddAlbums_Modal { display: none; position: fixed; z-index: 1050; left: 5%; top: 5%; width: 90%; height: 90%; background: #fff; border: 1px solid #888; box-shadow: 0 0 20px #888; }
    #AddAlbums_Modal iframe { width: 100%; height: 92%; border: 0; }
    #categorychecklist, #categorychecklist ul { list-style: none; padding-left: 16px; }
</style>
<div class="PhotoAlbums_Album row">
    <div class="col-md-8">
        <div class="form-group">
            <label>Title</label>
            <asp:TextBox ID="txtTitle" runat="server" CssClass="form-control" MaxLength="200" />
        </div>
        <div class="form-group">
            <label>Friendly URL</label>
            <asp:TextBox ID="txtFriendlyUrl" runat="server" CssClass="form-control" MaxLength="200" placeholder="made from the title when empty" />
        </div>
        <div class="form-group">
            <label>Summary</label>
            <asp:TextBox ID="txtSummary" runat="server" CssClass="form-control" TextMode="MultiLine" Rows="3" />
        </div>
        <div class="form-group">
            <label>Content</label>
            <asp:HyperLink ID="hlAddMedia" runat="server" CssClass="btn btn-xs btn-default" Text="Add media" />
            <asp:TextBox ID="txtContentText" runat="server" CssClass="form-control" TextMode="MultiLine" Rows="10" />
        </div>
        <div class="form-group PhotoAlbums_Photos">
            <label>Photos</label>
            <asp:HyperLink ID="hlAddAlbums" runat="server" CssClass="btn btn-default" Text="Add photos from the library" />
            <asp:PlaceHolder runat="server"><a id="hlSortPhotos" href="#" class="btn btn-default" style="<%= AlbumID > 0 ? "" : "display:none" %>"
                data-href="<%= ModulePath %>Resource_GallerySort.aspx?PortalId=<%= PortalId %>&amp;TabId=<%= TabId %>&amp;ModuleId=<%= ModuleId %>&amp;language=<%= HttpUtility.UrlEncode(language) %>&amp;AlbumID=<%= AlbumID %>&amp;Display=sort">Sort photos</a></asp:PlaceHolder>
            <asp:Label ID="lblAddAlbums_Messages" runat="server" />
            <asp:HiddenField ID="hfAddAlbums" runat="server" />
            <asp:HiddenField ID="nestable_output" runat="server" />
            <div id="PhotoList_Items"></div>
        </div>
        <fieldset>
            <legend>Search engines</legend>
            <div class="form-group">
                <label>Title</label>
                <asp:TextBox ID="txtSearchTitle" runat="server" CssClass="form-control" MaxLength="200" />
            </div>
            <div class="form-group">
                <label>Keywords</label>
                <asp:TextBox ID="txtSearchKeywords" runat="server" CssClass="form-control" MaxLength="500" />
            </div>
            <div class="form-group">
                <label>Description</label>
                <asp:TextBox ID="txtSearchDescription" runat="server" CssClass="form-control" TextMode="MultiLine" Rows="3" />
            </div>
        </fieldset>
        <div id="divOptions" runat="server" visible="false" class="form-horizontal PhotoAlbums_Options">
            <asp:Repeater ID="RepeaterGroup" runat="server" OnItemDataBound="RepeaterGroup_ItemDataBound">
                <ItemTemplate>
                    <fieldset>
                        <legend><%# Server.HtmlEncode(Convert.ToString(Eval("Key"))) %></legend>
                        <asp:Repeater ID="RepeaterOptions" runat="server" OnItemDataBound="RepeaterOptions_ItemDataBound">
                            <ItemTemplate>
                                <div class="form-group">
                                    <asp:Literal ID="liTitle" runat="server" />
                                    <div class="col-sm-9">
                                        <asp:PlaceHolder ID="ThemePH" runat="server" />
                                        <span class="help-block"><asp:Literal ID="liHelp" runat="server" /></span>
                                    </div>
                                </div>
                            </ItemTemplate>
                        </asp:Repeater>
                    </fieldset>
                </ItemTemplate>
            </asp:Repeater>
        </div>
    </div>
    <div class="col-md-4">
        <fieldset>
            <legend>Publish</legend>
            <div class="form-group">
                <asp:Button ID="cmdSaveDraft" runat="server" CssClass="btn btn-default" OnClick="cmdSaveDraft_Click" Text="Save draft" />
                <asp:HyperLink ID="hlPreview" runat="server" CssClass="btn btn-default" Target="_blank" Visible="false" Text="Preview" />
            </div>
            <div class="form-group">
                <label>Status: <asp:Label ID="liAlbumStatus" runat="server" /></label>
                <asp:DropDownList ID="ddlAlbumStatus" runat="server" CssClass="form-control" />
                <asp:DropDownList ID="ddlStatusByUser" runat="server" CssClass="form-control" />
            </div>
            <div class="form-group">
                <label>Publish on: <asp:Label ID="liPublishDateTime" runat="server" /></label>
                <asp:TextBox ID="txtPublishDate" runat="server" CssClass="form-control" placeholder="MM/dd/yyyy" />
                <asp:TextBox ID="txtPublishTime" runat="server" CssClass="form-control" placeholder="hh:mm AM" />
            </div>
            <div class="form-group">
                <label>Ends on: <asp:Label ID="liDisableDateTime" runat="server" /></label>
                <asp:TextBox ID="txtDisableDate" runat="server" CssClass="form-control" placeholder="MM/dd/yyyy" />
                <asp:TextBox ID="txtDisableTime" runat="server" CssClass="form-control" placeholder="hh:mm AM" />
            </div>
            <div class="form-group">
                <asp:Button ID="cmdDelete" runat="server" CssClass="btn btn-danger" OnClick="cmdDelete_Click" Visible="false" Text="Move to recycle bin" />
                <asp:Button ID="cmdPublish" runat="server" CssClass="btn btn-primary" OnClick="cmdPublish_Click" Text="Publish" />
                <asp:Button ID="cmdCancel" runat="server" CssClass="btn btn-default" OnClick="cmdCancel_Click" Text="Cancel" />
            </div>
        </fieldset>
        <fieldset id="divAlbumAuthor" runat="server">
            <legend>Author</legend>
            <asp:HiddenField ID="hfAlbumAuthor" runat="server" />
            <asp:Image ID="imgAlbumAuthor" runat="server" Width="48" Height="48" AlternateText="" />
            <asp:Label ID="lbAlbumAuthor" runat="server" />
            <asp:HyperLink ID="hlAlbumAuthor" runat="server" CssClass="btn btn-xs btn-default" Text="Change" />
        </fieldset>
        <fieldset>
            <legend>Categories</legend>
            <asp:Literal ID="liCategory" runat="server" />
            <%-- the save reads the tree's checkboxes above; this list only repeats the album's categories --%>
            <asp:CheckBoxList ID="cblCategory" runat="server" Visible="false" />
            <asp:HyperLink ID="hlAddCategory" runat="server" CssClass="btn btn-xs btn-default" Text="Add a category" />
        </fieldset>
        <fieldset>
            <legend>Tags</legend>
            <asp:TextBox ID="txtTags" runat="server" CssClass="form-control" autocomplete="off" placeholder="tags, separated by commas" />
            <div id="PhotoAlbums_TagSuggest"></div>
        </fieldset>
        <fieldset>
            <legend>Cover</legend>
            <asp:HiddenField ID="hfAdditionalPicture" runat="server" />
            <asp:Image ID="imgAdditionalPicture" runat="server" AlternateText="" />
            <asp:HyperLink ID="hlAdditionalPicture" runat="server" CssClass="btn btn-xs btn-default" Text="Choose a cover" />
            <asp:HyperLink ID="hlRemovePicture" runat="server" CssClass="btn btn-xs btn-default" Text="Remove the cover" />
        </fieldset>
    </div>
</div>
<div id="AddAlbums_Modal">
    <div><a href="#" id="AddAlbums_Close" class="btn btn-xs btn-default" style="float:right">Close</a>&nbsp;</div>
    <iframe id="AddAlbums_Frame" src="about:blank"></iframe>
</div>
<%-- code blocks sit in place holders, so that the control's own Controls can still take an error message --%>
<asp:PlaceHolder runat="server">
<script type="text/javascript">
    // The album's photos through Resource_Service.aspx, and the popups opened from data-href links.
    var PhotoList = {
        ListUrl: '<%= PostPhotoResource("photolisthtml") %>',
        SortUrl: '<%= PostPhotoResource("photolistsort") %>',
        DeleteUrl: '<%= PostPhotoResource("deletephotoitem") %>',
        EditUrl: '<%= PostPhotoResource("editphotoitem") %>',
        AlbumID: <%= AlbumID %>,
        Get: function (url, done) {
            var xhr = new XMLHttpRequest();
            xhr.open('GET', url + '&_=' + new Date().getTime(), true);
            xhr.onreadystatechange = function () { if (xhr.readyState == 4 && xhr.status == 200) done(xhr.responseText); };
            xhr.send();
        },
        Load: function () {
            if (PhotoList.AlbumID <= 0) return;
            PhotoList.Get(PhotoList.ListUrl, function (text) {
                var data = {};
                try { data = JSON.parse(text || '{}'); } catch (e) { }
                var box = document.getElementById('PhotoList_Items');
                box.innerHTML = '';
                var keys = Object.keys(data).sort(function (a, b) { return a - b; });
                for (var i = 0; i < keys.length; i++) box.appendChild(PhotoList.Item(data[keys[i]]));
            });
        },
        Item: function (item) {
            var div = document.createElement('div');
            div.className = 'PhotoList_Item';
            div.setAttribute('data-id', item.ID);
            var img = document.createElement('img');
            img.src = item.ThumbnailUrl;
            var title = document.createElement('input');
            title.type = 'text'; title.className = 'form-control'; title.value = item.Title || '';
            var description = document.createElement('textarea');
            description.className = 'form-control'; description.rows = 2; description.value = item.Description || '';
            div.appendChild(img); div.appendChild(title); div.appendChild(description);
            var buttons = [['Save', function () { PhotoList.Edit(item.ID, title.value, description.value); }],
                ['\u25C0', function () { PhotoList.Move(div, -1); }], ['\u25B6', function () { PhotoList.Move(div, 1); }],
                ['Remove', function () { PhotoList.Delete(item.ID, div); }]];
            for (var i = 0; i < buttons.length; i++) {
                var b = document.createElement('a');
                b.href = '#'; b.className = 'btn btn-xs btn-default'; b.appendChild(document.createTextNode(buttons[i][0]));
                b.onclick = (function (f) { return function () { f(); return false; }; })(buttons[i][1]);
                div.appendChild(b);
            }
            return div;
        },
        Edit: function (id, title, description) {
            PhotoList.Get(PhotoList.EditUrl + id + '&Title=' + encodeURIComponent(title) + '&Description=' + encodeURIComponent(description), function () { PhotoList.Load(); });
        },
        Delete: function (id, div) {
            if (!confirm('Remove this photo from the album?')) return;
            PhotoList.Get(PhotoList.DeleteUrl + id, function (text) { if (text == '1') div.parentNode.removeChild(div); });
        },
        Move: function (div, step) {
            var box = div.parentNode;
            if (step < 0 && div.previousSibling) box.insertBefore(div, div.previousSibling);
            else if (step > 0 && div.nextSibling) box.insertBefore(div.nextSibling, div);
            else return;
            var order = [], items = box.childNodes;
            for (var i = 0; i < items.length; i++) order.push({ ID: parseInt(items[i].getAttribute('data-id'), 10), Sort: i });
            var json = JSON.stringify(order);
            document.getElementById('<%= nestable_output.ClientID %>').value = json;
            PhotoList.Get(PhotoList.SortUrl + '&json=' + encodeURIComponent(json), function () { });
        },
        // called by the library popup (Resource_GalleryImage) with the ids of the photos it added
        PostList: function (ids) {
            document.getElementById('<%= hfAddAlbums.ClientID %>').value = ids;
            PhotoList.Close();
            PhotoList.Load();
        },
        Open: function (url) {
            document.getElementById('AddAlbums_Frame').src = url;
            document.getElementById('AddAlbums_Modal').style.display = 'block';
        },
        Close: function () {
            document.getElementById('AddAlbums_Modal').style.display = 'none';
            document.getElementById('AddAlbums_Frame').src = 'about:blank';
        }
    };
    // the sort popup closes itself with window.parent.$('#AddAlbums_Modal').modal('hide'): without jQuery, that call closes this box
    if (!window.$) window.$ = function (selector) { return { modal: function () { if (selector == '#AddAlbums_Modal') PhotoList.Close(); } }; };
    (function () {
        var links = document.querySelectorAll('.PhotoAlbums_Album [data-href]');
        for (var i = 0; i < links.length; i++) {
            links[i].href = '#';
            links[i].onclick = function () { PhotoList.Open(this.getAttribute('data-href')); return false; };
        }
        document.getElementById('AddAlbums_Close').onclick = function () { PhotoList.Close(); return false; };
        var remove = document.getElementById('<%= hlRemovePicture.ClientID %>');
        remove.href = '#';
        remove.onclick = function () {
            document.getElementById('<%= hfAdditionalPicture.ClientID %>').value = '0';
            document.getElementById('<%= imgAdditionalPicture.ClientID %>').style.display = 'none';
            remove.style.display = 'none';
            document.getElementById('<%= hlAdditionalPicture.ClientID %>').style.display = '';
            return false;
        };
        // tags: suggestions for the word being typed, from the tags already used in the portal
        var tags = document.getElementById('<%= txtTags.ClientID %>'), suggest = document.getElementById('PhotoAlbums_TagSuggest');
        tags.oninput = function () {
            var parts = tags.value.split(','), term = parts[parts.length - 1].replace(/^\s+|\s+$/g, '');
            if (term.length < 1) { suggest.style.display = 'none'; return; }
            PhotoList.Get('<%= PostPhotoResource("autotag") %>&term=' + encodeURIComponent(term), function (text) {
                var list = [];
                try { list = JSON.parse(text || '[]'); } catch (e) { }
                suggest.innerHTML = '';
                for (var i = 0; i < list.length; i++) {
                    var a = document.createElement('a');
                    a.appendChild(document.createTextNode(list[i].label));
                    a.onclick = (function (value) {
                        return function () {
                            parts[parts.length - 1] = (parts.length > 1 ? ' ' : '') + value;
                            tags.value = parts.join(',') + ', ';
                            suggest.style.display = 'none';
                            tags.focus();
                        };
                    })(list[i].value);
                    suggest.appendChild(a);
                }
                suggest.style.display = list.length > 0 ? 'block' : 'none';
            });
        };
        PhotoList.Load();
    })();
</script>
</asp:PlaceHolder>
