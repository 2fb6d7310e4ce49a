<%@ Control Language="C#" AutoEventWireup="true" Inherits="NorteNor.Modules.PhotoAlbums.basePortalModule" %>
<style type="text/css">
    .PhotoAlbums_Dropzone { border: 2px dashed #aaa; padding: 30px; text-align: center; }
    .PhotoAlbums_Dropzone.over { border-color: #337ab7; background: #f0f6fc; }
    .PhotoAlbums_Files li { list-style: none; margin: 4px 0; }
    .PhotoAlbums_Files img { max-height: 40px; max-width: 60px; vertical-align: middle; }
    .PhotoAlbums_Files .error { color: #a94442; }
</style>
<div id="PhotoAlbums_Dropzone" class="PhotoAlbums_Dropzone"
    data-url="<%= HttpUtility.HtmlAttributeEncode(string.Format("{0}Resource_jQueryFileUploadHandler.ashx?PortalId={1}&ModuleId={2}&TabId={3}&AlbumID={4}", ModulePath, PortalId, ModuleId, TabId, NorteNor.Modules.PhotoAlbums.WebHelper.GetIntParam(Request, "AlbumID", 0))) %>">
    <p>Drop files here, or choose them:</p>
    <input type="file" id="PhotoAlbums_FileInput" name="files[]" multiple="multiple" />
</div>
<ul id="PhotoAlbums_Files" class="PhotoAlbums_Files"></ul>
<script type="text/javascript">
    (function () {
        var zone = document.getElementById('PhotoAlbums_Dropzone');
        var input = document.getElementById('PhotoAlbums_FileInput');
        var list = document.getElementById('PhotoAlbums_Files');
        var url = zone.getAttribute('data-url');

        function text(tag, value, css) {
            var el = document.createElement(tag);
            el.textContent = value;
            if (css) el.className = css;
            return el;
        }

        // one line per file the handler answers: thumbnail, link, size, delete button or error
        function show(row, file) {
            row.innerHTML = '';
            if (file.error) { row.appendChild(text('span', file.name + ': ' + file.error, 'error')); return; }
            var img = document.createElement('img');
            img.src = file.thumbnail_url;
            var link = text('a', file.name);
            link.href = file.url;
            link.target = '_blank';
            var remove = text('button', 'Delete');
            remove.type = 'button';
            remove.onclick = function () {
                var xhr = new XMLHttpRequest();
                xhr.open(file.delete_type, file.delete_url);
                xhr.onload = function () { if (xhr.status < 300) list.removeChild(row); };
                xhr.send();
            };
            row.appendChild(img);
            row.appendChild(link);
            row.appendChild(text('span', ' ' + Math.round(file.size / 1024) + ' KB '));
            row.appendChild(remove);
        }

        function upload(file) {
            var row = text('li', file.name + ' ...');
            list.appendChild(row);
            var data = new FormData();
            data.append('files[]', file);
            var xhr = new XMLHttpRequest();
            xhr.open('POST', url);
            xhr.setRequestHeader('Accept', 'application/json');
            xhr.onload = function () {
                var answer = null;
                try { answer = JSON.parse(xhr.responseText); } catch (e) { }
                if (xhr.status >= 300 || !answer || !answer.length) show(row, { name: file.name, error: 'Upload failed (' + xhr.status + ')' });
                else show(row, answer[0]);
            };
            xhr.onerror = function () { show(row, { name: file.name, error: 'Upload failed' }); };
            xhr.send(data);
        }

        function uploadAll(files) {
            for (var i = 0; i < files.length; i++) upload(files[i]);
        }

        input.onchange = function () { uploadAll(input.files); input.value = ''; };
        zone.ondragover = function (e) { e.preventDefault(); zone.className = 'PhotoAlbums_Dropzone over'; };
        zone.ondragleave = function () { zone.className = 'PhotoAlbums_Dropzone'; };
        zone.ondrop = function (e) { e.preventDefault(); zone.className = 'PhotoAlbums_Dropzone'; uploadAll(e.dataTransfer.files); };
    })();
</script>
