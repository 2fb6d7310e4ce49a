/*
 * Drives the back office through the served host as the administrator, the registered user or an
 * anonymous visitor. Albums are published through the album editor and photos are sent as
 * multipart posts to the upload handler. Results are checked both in the stored rows and in the
 * public pages, feeds and thumbnails. Posted control names carry generated prefixes, so the Button
 * helper scrapes them from each page before posting. Module 1 on tab 2 is the gallery the
 * administrator manages, and module 2 on tab 3 is where the registered user adds albums. Settings
 * and files a test changes are restored in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace NorteNor.Modules.PhotoAlbums.Tests
{
    /// <summary>The back office through the served host: albums, upload, photos of an album, service, rights.</summary>
    public class BackOfficeTests
    {
        private const string Module = "DesktopModules/NorteNor_PhotoAlbums/";
        /// <summary>
        /// Portal, tab and module of the gallery, added to every back-office URL.
        /// </summary>
        private const string Gallery = "PortalId=0&TabId=2&ModuleId=1";

        /// <summary>The name of the page's submit button whose name ends so.</summary>
        private static string Button(string page, string suffix)
        {
            // Returns the whole name attribute ending in the suffix, such as a prefixed
            // …$cmdPublish. When no name matches, the empty group value "" is returned.
            return Regex.Match(page, "name=\"([^\"]*" + Regex.Escape(suffix) + ")\"").Groups[1].Value;
        }

        /// <summary>Publishes a new album through the album editor; gives it as stored.</summary>
        private static NorteNor_PhotoAlbums_Album Publish(string query, string user, string title)
        {
            string editor = Module + "Index_Manager.aspx?" + query + "&Token=Album";
            string page = Host.Get(editor, user);
            // The status list only appears on some users' forms. When it is there, 1 is posted,
            // and the administrator's album then comes back Published.
            Dictionary<string, string> fields = new Dictionary<string, string> { { "Album$txtTitle", title }, { Button(page, "cmdPublish"), "Publish" } };
            if (page.Contains("Album$ddlAlbumStatus")) fields["Album$ddlAlbumStatus"] = "1";
            Host.Post(editor, user, fields);
            Host.Request(1, 1);
            // Single fails when the title is not unique, so callers add a random suffix.
            return NorteNor_PhotoAlbums_Album.FindAll("Title", title).Single();
        }

        /// <summary>A JPEG of that size, posted to the upload handler as the upload form does (by the administrator unless a user is given, "" for anonymous).</summary>
        private static string Upload(int albumId, string name, int width, int height, string user = "admin")
        {
            byte[] jpeg;
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                // The bitmap is filled with one colour before being encoded as JPEG at the
                // requested size.
                using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.SteelBlue);
                bitmap.Save(stream, ImageFormat.Jpeg);
                jpeg = stream.ToArray();
            }
            using (WebClient client = new WebClient())
            {
                // The host takes the signed-in user from a cookie named signin, and an empty value
                // posts as a visitor.
                client.Headers[HttpRequestHeader.Cookie] = "signin=" + user;
                string boundary = "----photos" + Guid.NewGuid().ToString("N");
                client.Headers[HttpRequestHeader.ContentType] = "multipart/form-data; boundary=" + boundary;
                // The body is this part header (field files[], the given file name, image/jpeg),
                // then the JPEG bytes, then the closing boundary.
                byte[] head = System.Text.Encoding.UTF8.GetBytes(string.Format("--{0}\r\nContent-Disposition: form-data; name=\"files[]\"; filename=\"{1}\"\r\nContent-Type: image/jpeg\r\n\r\n", boundary, name));
                byte[] tail = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
                // The handler's JSON reply comes back as text. An error status makes WebClient
                // throw WebException, which the anonymous upload relies on.
                byte[] answer = client.UploadData(Host.Url + Module + "Resource_jQueryFileUploadHandler.ashx?" + Gallery + "&AlbumID=" + albumId, head.Concat(jpeg).Concat(tail).ToArray());
                return System.Text.Encoding.UTF8.GetString(answer);
            }
        }

        /// <summary>
        /// Requests a 200 by 200 thumbnail in the given mode and returns its size. While the image
        /// is wider or taller than 200, it waits 200 ms and asks again. On the 31st try it returns
        /// whatever size it got.
        /// </summary>
        private static Size Thumbnail(int photoId, string mode)
        {
            for (int i = 0; ; i++)
            {
                using (WebClient client = new WebClient())
                using (Image image = Image.FromStream(new MemoryStream(client.DownloadData(Host.Url + Module + "Resource_Service.aspx?Token=thumbnail&" + Gallery + "&ID=" + photoId + "&width=200&height=200&mode=" + mode))))
                {
                    // The && binds tighter than ||, so the loop ends when the image fits or when i
                    // reaches 30.
                    if (image.Width <= 200 && image.Height <= 200 || i == 30) return image.Size;
                }
                System.Threading.Thread.Sleep(200);
            }
        }

        [Fact]
        public void AnAdministratorMakesAnAlbumOfUploadedPhotosThatVisitorsSee()
        {
            // The administrator's tab page links to the manager with the gallery query, & encoded
            // as &amp;.
            Assert.Contains("Index_Manager.aspx?" + Gallery.Replace("&", "&amp;"), Host.Get("Default.aspx?tabid=2", "admin"));
            string title = "made " + Guid.NewGuid().ToString("N").Substring(0, 8);
            NorteNor_PhotoAlbums_Album album = Publish(Gallery, "admin", title);
            Assert.Equal((int)EnumAlbumStatus.Published, album.Status);

            Assert.Contains("\"name\":\"first.jpg\"", Upload(album.ID, "first.jpg", 800, 600));
            Upload(album.ID, "second.jpg", 600, 900);
            // An anonymous upload is answered with an HTTP error, and an .aspx file name gets an
            // error message. Neither stores a photo.
            Assert.Throws<WebException>(() => Upload(album.ID, "third.jpg", 8, 8, ""));
            Assert.Contains("\"error\":\"The file could not be saved.\"", Upload(album.ID, "page.aspx", 8, 8));
            List<NorteNor_PhotoAlbums_Photo> photos = NorteNor_PhotoAlbums_Photo.FindAll("AlbumID", album.ID);
            Assert.Equal(new[] { "first.jpg", "second.jpg" }, photos.Select(p => p.FileName));
            Assert.True(File.Exists(Host.Root + "Portals/0/NorteNor_PhotoAlbums/1/" + album.ID + "/second.jpg"));
            album = NorteNor_PhotoAlbums_Album.FindByID(album.ID);
            Assert.Equal(2, album.PhotoCount);
            // The first uploaded photo becomes the album's cover.
            Assert.Equal(photos[0].ID, album.AdditionalPicture);

            string picker = Module + "Resource_GalleryImage.aspx?" + Gallery + "&AlbumID=" + album.ID;
            // Both photos are picked in the image picker, their IDs comma-separated in the
            // Checkbox field.
            Host.Post(picker, "admin", new Dictionary<string, string> { { "Checkbox", photos[0].ID + "," + photos[1].ID }, { Button(Host.Get(picker, "admin"), "btnSubmit"), "Add to album" } });
            List<NorteNor_PhotoAlbums_AlbumPhoto> links = NorteNor_PhotoAlbums_AlbumPhoto.FindAllByAlbumID(album.ID, 0);
            Assert.Equal(new[] { photos[0].ID, photos[1].ID }, links.Select(l => l.PhotoID));

            string sorter = Module + "Resource_GallerySort.aspx?" + Gallery + "&AlbumID=" + album.ID + "&Display=sort";
            // The nestable output lists link IDs in the new order, second link first, e.g.
            // [{"ID":8},{"ID":7}].
            string order = string.Format("[{{\"ID\":{0}}},{{\"ID\":{1}}}]", links[1].ID, links[0].ID);
            string sortPage = Host.Get(sorter, "admin");
            Host.Post(sorter, "admin", new Dictionary<string, string> { { Button(sortPage, "nestable_output"), order }, { Button(sortPage, "cmdUpdate"), "Save" } });
            Assert.Equal(new[] { photos[1].ID, photos[0].ID }, NorteNor_PhotoAlbums_AlbumPhoto.FindAllByAlbumID(album.ID, 0).Select(l => l.PhotoID));
            // a visitor's postback to the sorter changes nothing
            Host.Post(sorter, "", new Dictionary<string, string> { { "__EVENTTARGET", "" }, { Button(sortPage, "nestable_output"), string.Format("[{{\"ID\":{0}}},{{\"ID\":{1}}}]", links[0].ID, links[1].ID) }, { Button(sortPage, "cmdUpdate"), "Save" } });
            Assert.Equal(new[] { photos[1].ID, photos[0].ID }, NorteNor_PhotoAlbums_AlbumPhoto.FindAllByAlbumID(album.ID, 0).Select(l => l.PhotoID));

            string shown = Host.Get("Default.aspx?tabid=2&ID=" + album.ID, "");
            Assert.Contains(title, shown);
            // After the reorder, the second photo's thumbnail appears on the public album page.
            Assert.Contains("Token=thumbnail&PortalId=0&TabId=2&ID=" + photos[1].ID, shown);
            Assert.Contains(title, Host.Get(Module + "Resource_Service.aspx?Token=rss&" + Gallery, ""));
            string sitemap = Host.Get(Module + "Resource_Service.aspx?Token=sitemap&" + Gallery, "");
            Assert.Contains("ID=" + album.ID, sitemap);
            Assert.Contains("<loc>" + Host.Url + "Default.aspx?tabid=2&amp;ID=" + album.ID + "</loc>", sitemap);

            // AUTO fits the photo within 200 by 200 and keeps its aspect: 800x600 scales by 1/4 to
            // 200x150, and 600x900 by 2/9 to 133x200 (133.3 truncated). Cut fills exactly 200x200.
            Assert.Equal(new Size(200, 150), Thumbnail(photos[0].ID, "AUTO"));
            Assert.Equal(new Size(133, 200), Thumbnail(photos[1].ID, "AUTO"));
            Assert.Equal(new Size(200, 200), Thumbnail(photos[1].ID, "Cut"));
            // A mode with ../ parts still lands in the thumbnails folder for module 1. The file is
            // named photo_width_height_ plus the mode's last part.
            Thumbnail(photos[0].ID, "AUTO/../../kept");
            Assert.True(File.Exists(Host.Root + "Portals/0/NorteNor_PhotoAlbums/thumbnails/1/" + photos[0].ID + "_200_200_kept.jpg"));
            // the service's upload takes the portal's file types from those who may manage the module
            string service = Module + "Resource_Service.aspx?Token=fileupload&" + Gallery + "&AlbumID=" + album.ID;
            // Through the service's fileupload token, the administrator's .aspx file gets an error
            // text and the visitor gets a redirect. The count below shows neither added a photo.
            Assert.StartsWith("error:", Host.Submit(service, "admin", new Dictionary<string, string>(), "FileData", "script.aspx", new byte[8]));
            Assert.StartsWith("Location:", Host.Submit(service, "", new Dictionary<string, string>(), "FileData", "visitor.jpg", new byte[8]));
            Assert.Equal(2, NorteNor_PhotoAlbums_Photo.FindAll("AlbumID", album.ID).Count);
            // A text file uploaded without an album is answered with the document file-type icon
            // as its thumbnail.
            Assert.Contains("\"thumbnail_url\":\"/" + Module + "Resource/images/filetypes/doc.png\"", Upload(0, "notes.txt", 8, 8));
        }

        [Fact]
        public void TheAlbumServiceLinksToTheGallerysTab()
        {
            NorteNor_PhotoAlbums_Album album = Host.Album("served " + Guid.NewGuid().ToString("N").Substring(0, 8));
            // With PhotoAlbums_TabID set to 2, album links point to tab 2 even though the service
            // is called with TabId=1.
            new DotNetNuke.Entities.Modules.ModuleController().UpdateModuleSetting(1, "PhotoAlbums_TabID", "2");
            string json = Host.Get(Module + "Resource_Service.aspx?Token=ajaxalbums&PortalId=0&TabId=1&ModuleId=1&PageIndex=1&PageSize=100000", "");
            Assert.Contains("\"AlbumUrl\":\"/Default.aspx?tabid=2&ID=" + album.ID + "\"", json);
        }

        [Fact]
        public void APictureChosenInThePickerBecomesTheCoverAndGoesIntoTheContent()
        {
            string name = "pick" + Guid.NewGuid().ToString("N").Substring(0, 8), editor = Module + "Index_Manager.aspx?" + Gallery + "&Token=Album&ID=";
            Upload(0, name + ".jpg", 300, 200);
            NorteNor_PhotoAlbums_Album album = Publish(Gallery, "admin", "covered " + name);
            int photoId = NorteNor_PhotoAlbums_Photo.FindAll("FileName", name + ".jpg").Single().ID;
            // The editor's picker button is followed through its data-href, and the picker's
            // ServiceUrl is read from its script. The leading slash is dropped and &amp; decoded
            // before the URLs are requested.
            string picker = Regex.Match(Host.Get(Regex.Match(Host.Get(editor + album.ID, "admin"), "data-href=\"/([^\"]*Insert=true)").Groups[1].Value.Replace("&amp;", "&"), "admin"), "ServiceUrl: '/([^']*)'").Groups[1].Value;
            Assert.Contains("\"ID\":" + photoId + ",", Host.Get(picker + "&Token=picturelist&PageSize=1000&PageIndex=1", "admin"));
            string fileUrl = Regex.Match(Host.Get(picker + "&Token=pictureitem&MediaID=" + photoId, "admin"), "\"FileUrl\":\"([^\"]*)\"").Groups[1].Value;

            // what the picker's script sets in the editor, saved with it
            Host.Submit(editor + album.ID, "admin", new Dictionary<string, string> { { "Album$hfAdditionalPicture", photoId.ToString() }, { "Album$txtContentText", "<a href=\"" + fileUrl + "\">photo</a>" }, { "Album$cmdPublish", "Publish" } });
            // In the search result, the chosen photo is the album's cover thumbnail, 200 wide.
            Assert.Contains("&ID=" + photoId + "&width=200", Host.Get("Default.aspx?tabid=2&Search=" + name, ""));
            Assert.Contains("<a href=\"" + fileUrl + "\">photo</a>", Host.Get("Default.aspx?tabid=2&ID=" + album.ID, ""));
        }

        [Fact]
        public void TheAdministratorGivesAnAlbumAnotherAuthor()
        {
            NorteNor_PhotoAlbums_Album album = Publish(Gallery, "admin", "authored " + Guid.NewGuid().ToString("N").Substring(0, 8));
            string editor = Module + "Index_Manager.aspx?" + Gallery + "&Token=Album&ID=" + album.ID;
            string authors = Host.Get(Regex.Match(Host.Get(editor, "admin"), "data-href=\"/([^\"]*Resource_AlbumAuthors[^\"]*)").Groups[1].Value.Replace("&amp;", "&"), "admin");
            // The author picker lists account 2 as "Registered User", with a gravatar image.
            Assert.Matches("data-id=\"2\" data-name=\"Registered User\"[^>]*>\\s*<img src=\"http://www.gravatar.com/avatar/", authors);

            // Author 2 is posted in the hidden author field, and the album page then credits that
            // account.
            Host.Submit(editor, "admin", new Dictionary<string, string> { { "Album$hfAlbumAuthor", "2" }, { "Album$cmdPublish", "Publish" } });
            Assert.Contains("Author=2\">Registered User</a>", Host.Get("Default.aspx?tabid=2&ID=" + album.ID, ""));
        }

        [Fact]
        public void ARegisteredUsersAlbumWaitsAndAdministratorPagesAreRefused()
        {
            // Gallery query for module 2 on tab 3, where the registered user adds albums.
            string team = "PortalId=0&TabId=3&ModuleId=2";
            NorteNor_PhotoAlbums_Album album = Publish(team, "user", "waiting " + Guid.NewGuid().ToString("N").Substring(0, 8));
            // The user's album waits as Pending even though Publish was pressed, and its creator
            // is account 2.
            Assert.Equal((int)EnumAlbumStatus.Pending, album.Status);
            Assert.Equal(2, album.CreateUser);
            // Module 2's settings page answers the user with a refusal, and module 1's album list
            // sends a redirect.
            Assert.Contains("You are not permitted", Host.Get(Module + "Index_Manager.aspx?" + team + "&Token=Setting", "user"));
            Assert.StartsWith("Location: ", Host.Get(Module + "Index_Manager.aspx?" + Gallery + "&Token=AlbumList", "user"));

            // the list does not let the user publish it; another's album is neither shown, saved nor deleted; the author stays the user
            Host.Post(Module + "Index_Manager.aspx?" + team + "&Token=AlbumList&Status=-1", "user", new Dictionary<string, string> { { "AlbumList$ddlStatus", "1" }, { "Checkbox", album.ID.ToString() }, { "AlbumList$btnApply", "Apply" } });
            Assert.Equal((int)EnumAlbumStatus.Pending, NorteNor_PhotoAlbums_Album.FindByID(album.ID).Status);
            string editor = Module + "Index_Manager.aspx?" + team + "&Token=Album&ID=";
            NorteNor_PhotoAlbums_Album other = Host.Album("theirs " + Guid.NewGuid().ToString("N").Substring(0, 8), a => a.ModuleId = 2);
            // Redirects are not followed, so the editor's own response is checked for the other
            // album's title.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Host.Url + editor + other.ID);
            request.AllowAutoRedirect = false;
            request.Headers[HttpRequestHeader.Cookie] = "signin=user";
            using (WebResponse response = request.GetResponse())
                Assert.DoesNotContain(other.Title, new StreamReader(response.GetResponseStream()).ReadToEnd());
            // View state from the user's own album editor is reused to post save and delete to the
            // other album's editor.
            string viewState = Regex.Match(Host.Get(editor + album.ID, "user"), "name=\"__VIEWSTATE\" id=\"[^\"]*\" value=\"([^\"]*)\"").Groups[1].Value;
            Host.Post(editor + other.ID, "user", new Dictionary<string, string> { { "__VIEWSTATE", viewState }, { "Album$txtTitle", "taken" }, { "Album$cmdPublish", "Publish" } });
            // Neither post changed the other album: its title stays and it is still Published.
            Assert.Equal(other.Title, NorteNor_PhotoAlbums_Album.FindByID(other.ID).Title);
            Host.Post(editor + other.ID, "user", new Dictionary<string, string> { { "__VIEWSTATE", viewState }, { "Album$cmdDelete", "Delete" } });
            Assert.Equal((int)EnumAlbumStatus.Published, NorteNor_PhotoAlbums_Album.FindByID(other.ID).Status);
            // The user's attempt to make account 1 the author is ignored.
            Host.Submit(editor + album.ID, "user", new Dictionary<string, string> { { "Album$hfAlbumAuthor", "1" }, { "Album$cmdPublish", "Publish" } });
            Assert.Equal(2, NorteNor_PhotoAlbums_Album.FindByID(album.ID).CreateUser);
        }

        [Fact]
        public void TheHeaderTellsOfANewerVersionOnTheUpdateServer()
        {
            // The local update server's Versions.xml is read here and written back in finally.
            string versions = Host.Root + "App_Data/UpdateServer/Versions.xml", known = File.ReadAllText(versions);
            string list = Module + "Index_Manager.aspx?" + Gallery + "&Token=AlbumList";
            try
            {
                // With the server listing 01.00.00, the header shows only the plain download link.
                // Raising the listed version to 01.02.03 makes it announce that version.
                Assert.Contains("class=\"manager-update\" data-original-title=\"Click to download the latest version: 01.00.00\"></a>", Host.Get(list, "admin"));
                File.WriteAllText(versions, known.Replace("version=\"01.00.00\"", "version=\"01.02.03\""));
                Assert.Contains("version: 01.02.03\" href=\"http://127.0.0.1:8106/NorteNor.PhotoAlbums_01.00.00_Install.zip\">Version 01.02.03 is out</a>", Host.Get(list, "admin"));
            }
            finally
            {
                File.WriteAllText(versions, known);
            }
        }

        [Fact]
        public void TheAlbumListCountsByStatusAndMovesAlbums()
        {
            string list = Module + "Index_Manager.aspx?" + Gallery + "&Token=AlbumList";
            // Reads the numbers from list labels such as "Published (5)", in the order All,
            // Published, Drafts.
            Func<int[]> counts = () => { string shown = Host.Get(list, "admin"); return new[] { "All", "Published", "Drafts" }.Select(s => int.Parse(Regex.Match(shown, ">" + s + " \\((\\d+)\\)<").Groups[1].Value)).ToArray(); };
            int[] before = counts();
            NorteNor_PhotoAlbums_Album first = Publish(Gallery, "admin", "moved a " + Guid.NewGuid().ToString("N").Substring(0, 8));
            NorteNor_PhotoAlbums_Album second = Publish(Gallery, "admin", "moved b " + Guid.NewGuid().ToString("N").Substring(0, 8));
            string draft = Guid.NewGuid().ToString("N").Substring(0, 8);
            Host.Album("draft <b>" + draft + "</b>", a => a.Status = (int)EnumAlbumStatus.Draft);
            // Two published albums and one draft: All rises by 3, Published by 2, Drafts by 1.
            Assert.Equal(new[] { before[0] + 3, before[1] + 2, before[2] + 1 }, counts());
            // The Status=0 list shows the draft with its title HTML-encoded.
            Assert.Contains(">draft &lt;b&gt;" + draft + "&lt;/b&gt;</a>", Host.Get(list + "&Status=0", "admin"));

            DotNetNuke.Entities.Modules.ModuleController settings = new DotNetNuke.Entities.Modules.ModuleController();
            // Sort setting 1 is used while the album's sort-down link is posted, and the finally
            // block restores 0.
            settings.UpdateModuleSetting(1, "PhotoAlbums_Sortby", "1");
            try
            {
                int sortBefore = NorteNor_PhotoAlbums_Album.FindByID(second.ID).Sort;
                string page = Host.Get(list + "&Status=1", "admin");
                // Finds the postback target of the sort-down link after the second album's title.
                // The quote before it may be encoded as &#39;.
                string target = Regex.Match(page.Substring(page.IndexOf(second.Title)), "__doPostBack\\((?:&#39;|')([^&']*lbSortDown)").Groups[1].Value;
                Host.Post(list + "&Status=1", "admin", new Dictionary<string, string> { { "__EVENTTARGET", target }, { "__EVENTARGUMENT", "" } });
                // Afterwards, the first album holds the second's former Sort value and the
                // second's value is lower.
                Assert.Equal(sortBefore, NorteNor_PhotoAlbums_Album.FindByID(first.ID).Sort);
                Assert.True(NorteNor_PhotoAlbums_Album.FindByID(second.ID).Sort < sortBefore);
            }
            finally
            {
                settings.UpdateModuleSetting(1, "PhotoAlbums_Sortby", "0");
            }
        }
    }
}
