<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Resource_AlbumCover.aspx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Resource_AlbumCover" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Choose a picture</title>
    <style type="text/css">
        #PictureList a { display: inline-block; vertical-align: top; width: 90px; margin: 4px; text-align: center; font-size: 12px; }
    </style>
</head>
<body>
    <div id="PictureList"></div>
    <div id="PicturePager"></div>
    <script type="text/javascript">
        // The pictures come from the service (a cover only from pictures, Insert from every file); the one clicked goes into the album editor (this page's parent) and the box closes.
        var AlbumCover = {
            ServiceUrl: '<%= ServiceUrl %>',
            Insert: <%= Insert ? "true" : "false" %>,
            Get: function (token, done) {
                var xhr = new XMLHttpRequest();
                xhr.open('GET', AlbumCover.ServiceUrl + '&Token=' + token, true);
                xhr.onreadystatechange = function () { if (xhr.readyState == 4 && xhr.status == 200) done(JSON.parse(xhr.responseText || '{}')); };
                xhr.send();
            },
            Load: function (page) {
                AlbumCover.Get('picturelist&PageSize=24&PageIndex=' + page, function (data) {
                    var list = document.getElementById('PictureList'), pager = document.getElementById('PicturePager'), pages = 0;
                    list.innerHTML = ''; pager.innerHTML = '';
                    for (var i = 0; data[i]; i++) {
                        pages = data[i].Pages;
                        if (!AlbumCover.Insert && !data[i].IsPicture) continue;
                        var a = document.createElement('a');
                        a.href = '#';
                        a.innerHTML = data[i].Thumbnail;
                        a.appendChild(document.createElement('br'));
                        a.appendChild(document.createTextNode(data[i].Name));
                        a.onclick = (function (id) { return function () { AlbumCover.Choose(id); return false; }; })(data[i].ID);
                        list.appendChild(a);
                    }
                    for (var p = 1; pages > 1 && p <= pages; p++) {
                        var b = document.createElement('a');
                        b.href = '#'; b.className = p == page ? 'btn btn-xs btn-primary' : 'btn btn-xs btn-default';
                        b.appendChild(document.createTextNode(p));
                        b.onclick = (function (p) { return function () { AlbumCover.Load(p); return false; }; })(p);
                        pager.appendChild(b);
                    }
                });
            },
            Choose: function (id) {
                AlbumCover.Get('pictureitem&MediaID=' + id, function (item) {
                    var editor = window.parent.document;
                    var field = function (name) { return editor.querySelector('[id$="_' + name + '"]'); };
                    if (AlbumCover.Insert) {
                        var box = field('txtContentText'), html = '<a href="' + item.FileUrl + '">' + item.Thumbnail + '</a>';
                        box.value = box.value.substring(0, box.selectionStart) + html + box.value.substring(box.selectionEnd);
                    } else {
                        field('hfAdditionalPicture').value = item.ID;
                        field('imgAdditionalPicture').src = item.FileUrl;
                        field('imgAdditionalPicture').style.display = '';
                        field('hlRemovePicture').style.display = '';
                        field('hlAdditionalPicture').style.display = 'none';
                    }
                    window.parent.PhotoList.Close();
                });
            }
        };
        AlbumCover.Load(1);
    </script>
</body>
</html>
