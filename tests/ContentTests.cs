/*
 * Drives the served host over HTTP as the administrator, a registered user or an anonymous
 * visitor. Back-office forms are posted through Host.Post and Host.Submit, and the outcome is then
 * checked in two places: the stored rows, read in process through the entity classes, and the
 * public pages, read through Host.Get. Host.Request gives those in-process reads a module, user
 * and portal context, and both paths meet in the same database. Values that may not be written yet
 * when a response returns are reread with Eventually. Each test names its rows with Unique, so
 * FindAll and page matches pick up only this run's rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace NorteNor.Modules.PhotoAlbums.Tests
{
    /// <summary>The back office's content pages and DNN's calls on the module, through the served host.</summary>
    public class ContentTests
    {
        /// <summary>
        /// Back-office page of module 1 on tab 2. Tests append the Token value naming the screen
        /// (Categories, Tags, Album, Comments, Library, Synchronize) and optionally fields such as
        /// &amp;ID=. Replacing its "TabId=2&amp;ModuleId=1" pair aims the same page at module 2 on
        /// tab 3.
        /// </summary>
        private const string Manager = "DesktopModules/NorteNor_PhotoAlbums/Index_Manager.aspx?PortalId=0&TabId=2&ModuleId=1&Token=";

        private static string Unique(string prefix)
        {
            // The "N" format has no dashes, so the result is the prefix followed by 8 hex
            // characters, e.g. "tag" plus 8 hex digits.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Reads once, then keeps rereading while done rejects the value. The first reread is
        /// immediate, and a 100 ms sleep follows each reread, so there are at most 51 reads over
        /// about 5 seconds. The last value is returned even if done never accepted it, so the
        /// caller's assertion reports the failure.
        /// </summary>
        private static T Eventually<T>(Func<T> read, Func<T, bool> done)
        {
            T value = read();
            for (int i = 0; i < 50 && !done(value); i++, System.Threading.Thread.Sleep(100)) value = read();
            return value;
        }

        [Fact]
        public void CategoriesAndTagsMadeInTheBackOfficeNarrowTheGallery()
        {
            string root = Unique("root"), child = Unique("child"), tag = Unique("tag");
            Host.Post(Manager + "Categories", "admin", new Dictionary<string, string> { { "Categories$txtName", root }, { "Categories$cmdUpdate", "Save" } });
            // The in-process finders below run under module 1 as user 1.
            Host.Request(1, 1);
            NorteNor_PhotoAlbums_Categorys parent = NorteNor_PhotoAlbums_Categorys.FindAll("Name", root).Single();
            // A sibling named root+"b", inserted directly with Sort 1, gives the name sort below
            // two rows to order.
            new NorteNor_PhotoAlbums_Categorys { ModuleId = 1, PortalId = 0, Name = root + "b", Sort = 1 }.Insert();
            // With sort_f=Name and sort_t=1, the page must list root+"b" before root. Ascending
            // order would put the shorter name first, so this checks that sort_t=1 sorts by name
            // descending.
            Assert.Matches(new Regex(">" + root + "b<.*>" + root + "<", RegexOptions.Singleline), Host.Get(Manager + "Categories&sort_f=Name&sort_t=1", "admin"));
            // ddlParent carries the parent's ID, so the saved child category must point back to
            // it.
            Host.Post(Manager + "Categories", "admin", new Dictionary<string, string> { { "Categories$txtName", child }, { "Categories$ddlParent", parent.ID.ToString() }, { "Categories$cmdUpdate", "Save" } });
            NorteNor_PhotoAlbums_Categorys category = NorteNor_PhotoAlbums_Categorys.FindAll("Name", child).Single();
            Assert.Equal(parent.ID, category.ParentID);
            Host.Post(Manager + "Tags", "admin", new Dictionary<string, string> { { "Tags$txtName", tag }, { "Tags$cmdUpdate", "Save" } });
            Assert.Single(NorteNor_PhotoAlbums_Tags.FindAll("ContentText", tag));
            // A second tag whose name contains double quotes, used to check how the autocomplete
            // service escapes it.
            Host.Post(Manager + "Tags", "admin", new Dictionary<string, string> { { "Tags$txtName", tag + " \"quoted\"" }, { "Tags$cmdUpdate", "Save" } });
            // The autotag service answers the search term with JSON in which the quotes come back
            // as \" inside the label string.
            Assert.Contains("\"label\": \"" + tag + " \\\"quoted\\\"\"", Host.Get("DesktopModules/NorteNor_PhotoAlbums/Resource_Service.aspx?Token=autotag&PortalId=0&TabId=2&ModuleId=1&term=" + tag, "admin"));
            // Apply with status 1 is posted from module 2's back office against module 1's tag.
            // The next line expects the tag to still be there under its name.
            Host.Post(Manager.Replace("TabId=2&ModuleId=1", "TabId=3&ModuleId=2") + "Tags", "admin", new Dictionary<string, string> { { "Checkbox", NorteNor_PhotoAlbums_Tags.FindAll("ContentText", tag).Single().ID.ToString() }, { "Tags$ddlStatus", "1" }, { "Tags$btnApply", "Apply" } });
            Assert.Single(NorteNor_PhotoAlbums_Tags.FindAll("ContentText", tag));
            // Saving module 1's tag by ID from module 2's editor must leave its text unchanged, as
            // the single match on the old name confirms.
            Host.Post(Manager.Replace("TabId=2&ModuleId=1", "TabId=3&ModuleId=2") + "Tags&ID=" + NorteNor_PhotoAlbums_Tags.FindAll("ContentText", tag).Single().ID, "admin", new Dictionary<string, string> { { "Tags$txtName", tag + "x" }, { "Tags$cmdUpdate", "Save" } });
            Assert.Single(NorteNor_PhotoAlbums_Tags.FindAll("ContentText", tag));

            string title = Unique("filed");
            // Publishes an album with the tag in its tags field and the child category checked
            // through the post$category$1 field, whose value is the category ID.
            Host.Post(Manager + "Album", "admin", new Dictionary<string, string>
            {
                { "Album$txtTitle", title }, { "Album$txtTags", tag }, { "Album$ddlAlbumStatus", "1" }, { "post$category$1", category.ID.ToString() }, { "Album$cmdPublish", "Publish" }
            });
            NorteNor_PhotoAlbums_Album album = NorteNor_PhotoAlbums_Album.FindAll("Title", title).Single();
            // Waits until the category's relationship list names some album. The value is not
            // asserted; the category page checks at the end depend on it.
            Eventually(() => NorteNor_PhotoAlbums_Category_Relationships.BuilderAlbumIDs(category.ID), ids => ids != "");
            // Publishing counts the album once against the tag.
            Assert.Equal(1, Eventually(() => NorteNor_PhotoAlbums_Tags.FindAll("ContentText", tag).Single().QuoteCount, n => n > 0));
            // Running the tag update again for the same album must leave QuoteCount at 1, not 2.
            NorteNor_PhotoAlbums_Tags.Update(album);
            Assert.Equal(1, NorteNor_PhotoAlbums_Tags.FindAll("ContentText", tag).Single().QuoteCount);

            // Filtering the gallery by the child category shows the album. Filtering by its parent
            // does not, so a parent's filter does not reach albums of its children.
            Assert.Contains(title, Host.Get("Default.aspx?tabid=2&CategoryID=" + category.ID, ""));
            Assert.DoesNotContain(title, Host.Get("Default.aspx?tabid=2&CategoryID=" + parent.ID, ""));
        }

        [Fact]
        public void ACommentIsApprovedThenMarkedSpam()
        {
            NorteNor_PhotoAlbums_Album album = Host.Album(Unique("moderated"));
            // A pending comment on a module 1 album, inserted directly so that only the status
            // change goes through the back office.
            NorteNor_PhotoAlbums_Comments comment = new NorteNor_PhotoAlbums_Comments { ModuleId = 1, PortalId = 0, AlbumID = album.ID, Title = album.Title, ContentText = "please approve", UserName = "Ivy", Email = "ivy@localhost", Status = (int)EnumCommentStatus.Pending, CreateTime = DateTime.Now };
            comment.Insert();
            // the registered user, who may edit gallery 2, changes no comment on another user's album there
            NorteNor_PhotoAlbums_Album others = Host.Album(Unique("others"), a => a.ModuleId = 2);
            NorteNor_PhotoAlbums_Comments foreign = new NorteNor_PhotoAlbums_Comments { ModuleId = 2, PortalId = 0, AlbumID = others.ID, Title = others.Title, ContentText = "not his", UserName = "Ivy", Email = "ivy@localhost", Status = (int)EnumCommentStatus.Pending, CreateTime = DateTime.Now };
            foreign.Insert();
            // The registered user tries to approve (status 1) the comment on module 2. The next
            // line expects it to stay pending.
            Host.Post(Manager.Replace("TabId=2&ModuleId=1", "TabId=3&ModuleId=2") + "Comments", "user", new Dictionary<string, string> { { "Checkbox", foreign.ID.ToString() }, { "Comments$ddlStatus", "1" }, { "Comments$btnApply", "Apply" } });
            Assert.Equal((int)EnumCommentStatus.Pending, NorteNor_PhotoAlbums_Comments.FindByID(foreign.ID).Status);

            // In the Comments list, ddlStatus "1" applied to the checked IDs gives Approved, and
            // "2" on the next post gives Spam.
            Host.Post(Manager + "Comments", "admin", new Dictionary<string, string> { { "Checkbox", comment.ID.ToString() }, { "Comments$ddlStatus", "1" }, { "Comments$btnApply", "Apply" } });
            Assert.Equal((int)EnumCommentStatus.Approved, NorteNor_PhotoAlbums_Comments.FindByID(comment.ID).Status);
            // Once approved, the comment text shows on the album's public page. After it is marked
            // spam, it no longer does.
            Assert.Contains("please approve", Host.Get("Default.aspx?tabid=2&ID=" + album.ID, ""));
            Host.Post(Manager + "Comments", "admin", new Dictionary<string, string> { { "Checkbox", comment.ID.ToString() }, { "Comments$ddlStatus", "2" }, { "Comments$btnApply", "Apply" } });
            Assert.Equal((int)EnumCommentStatus.Spam, NorteNor_PhotoAlbums_Comments.FindByID(comment.ID).Status);
            Assert.DoesNotContain("please approve", Host.Get("Default.aspx?tabid=2&ID=" + album.ID, ""));
        }

        [Fact]
        public void ACommentIsEditedFromTheCommentList()
        {
            NorteNor_PhotoAlbums_Album album = Host.Album(Unique("discussed"));
            string word = Unique("word");
            // Title, text and author name all start with a raw "<b>" tag, to check that the
            // comment list shows them as text.
            NorteNor_PhotoAlbums_Comments comment = new NorteNor_PhotoAlbums_Comments { ModuleId = 1, PortalId = 0, AlbumID = album.ID, Title = "<b>" + album.Title, ContentText = "<b>" + word, UserName = "<b>Ivy", Email = "ivy@localhost", Status = (int)EnumCommentStatus.Pending, CreateTime = DateTime.Now };
            comment.Insert();
            // Status=-1 together with SearchText narrows the list to this test's comment.
            string list = Host.Get(Manager + "Comments&Status=-1&SearchText=" + word, "admin");
            // Each field must come out HTML-encoded (&lt;b&gt;), not as a live bold tag.
            Assert.Contains("&lt;b&gt;" + album.Title + "</a>", list);
            Assert.Contains("&lt;b&gt;" + word + "</span>", list);
            Assert.Contains("&lt;b&gt;Ivy<br />", list);
            // The edit link's href starts with "/", which the capture group leaves out so that
            // Host prefixes its own Url. HtmlDecode turns the link's &amp; back into &.
            string editor = HttpUtility.HtmlDecode(Regex.Match(list, "href=\"/([^\"]*Token=Comment&[^\"]*)\"").Groups[1].Value);

            // Submit keeps the editor's other shown values and changes only the text and the
            // status.
            string back = Host.Submit(editor, "admin", new Dictionary<string, string> { { "Comment$txtContentText", word + " edited" }, { "Comment$ddlStatus", "1" }, { "Comment$cmdUpdate", "Save" } });
            // A successful save redirects, so back is the "Location: …" string ending at the
            // comment list.
            Assert.EndsWith("Token=Comments&language=en-US", back);
            Assert.Contains(word + " edited", Host.Get("Default.aspx?tabid=2&ID=" + album.ID, ""));
            // An unknown CommentID (999, assumed unused) redirects to the same list as a save
            // does.
            Assert.Equal(back, Host.Get(Manager + "Comment&CommentID=999", "admin"));
            // The registered user opening module 1's comment through module 2's page is sent to
            // module 2's comment list instead of the editor.
            Assert.EndsWith("ModuleId=2&Token=Comments&language=en-US", Host.Get(Manager.Replace("TabId=2&ModuleId=1", "TabId=3&ModuleId=2") + "Comment&CommentID=" + comment.ID, "user"));
        }

        [Fact]
        public void AMediaItemIsEditedFromTheLibrary()
        {
            // Gives the direct Insert below a module 1, user 1 request context.
            Host.Request(1, 1);
            string name = Unique("media");
            NorteNor_PhotoAlbums_Photo photo = new NorteNor_PhotoAlbums_Photo { ModuleId = 1, PortalId = 0, Name = name, FileName = name + ".jpg", FileSuffix = "jpg", LastUser = 1, CreateTime = DateTime.Now, LastTime = DateTime.Now };
            photo.Insert();
            // Finds the AddMedia edit link for this item in the library search results, decoded
            // and without its leading "/", the same way as the comment editor link.
            string editor = HttpUtility.HtmlDecode(Regex.Match(Host.Get(Manager + "Library&SearchText=" + name, "admin"), "href=\"/([^\"]*Token=AddMedia&[^\"]*)\"").Groups[1].Value);

            string back = Host.Submit(editor, "admin", new Dictionary<string, string> { { "AddMedia$txtTitle", name + " title" }, { "AddMedia$txtDescription", "described" }, { "AddMedia$cmdUpdate", "Save" } });
            Assert.EndsWith("Token=Library&language=en-US", back);
            Assert.Equal(name + " title", NorteNor_PhotoAlbums_Photo.FindByID(photo.ID).Title);
            // Reopening the editor shows the stored title in the text box's value.
            Assert.Contains("value=\"" + name + " title\"", Host.Get(editor, "admin"));
            // An unknown ID (999, assumed unused) redirects to the library, the same target as a
            // successful save.
            Assert.Equal(back, Host.Get(Manager + "AddMedia&ID=999", "admin"));
        }

        [Fact]
        public void DroppedFilesAreSynchronisedAndALibraryFileIsDeleted()
        {
            // Folder the Synchronize screen reads dropped files from.
            string drop = Host.Root + "Portals/0/NorteNor_PhotoAlbums/SynchronizeFiles/";
            Directory.CreateDirectory(drop);
            // The two names differ only in the extension's case (.jpg and .JPG), and both must be
            // picked up.
            string[] names = { Unique("drop") + ".jpg", Unique("drop") + ".JPG" };
            foreach (string name in names)
                using (Bitmap bitmap = new Bitmap(40, 30)) bitmap.Save(drop + name, System.Drawing.Imaging.ImageFormat.Jpeg);
            string bare = Unique("bare");
            // A file with no extension and text content, which must still get a photo row by name.
            File.WriteAllText(drop + bare, "notes");

            Host.Post(Manager + "Synchronize", "admin", new Dictionary<string, string> { { "Synchronize$cmdSynchronizeFiles", "Synchronize" } });
            Host.Request(1, 1);
            // Polls for each dropped file's photo row in the same order as names, so photos[0] is
            // the .jpg file and photos[1] the .JPG one.
            List<NorteNor_PhotoAlbums_Photo> photos = names.Select(n => Eventually(() => NorteNor_PhotoAlbums_Photo.FindAll("FileName", n).SingleOrDefault(), p => p != null)).ToList();
            Assert.All(photos, p => Assert.Equal(40, p.ImageWidth));
            Assert.Single(NorteNor_PhotoAlbums_Photo.FindAll("Name", bare));
            // Synchronised files are expected under module 1's folder, in subfolder 0.
            string stored = Host.Root + "Portals/0/NorteNor_PhotoAlbums/1/0/" + names[0];
            Assert.True(Eventually(() => File.Exists(stored), e => e));

            // Library status 3 applied to a checked item deletes both its row and its stored file,
            // and leaves the other file's row alone.
            Host.Post(Manager + "Library", "admin", new Dictionary<string, string> { { "Checkbox", photos[0].ID.ToString() }, { "Library$ddlStatus", "3" }, { "Library$btnApply", "Apply" } });
            Assert.Null(NorteNor_PhotoAlbums_Photo.FindByID(photos[0].ID));
            Assert.False(File.Exists(stored));
            Assert.NotNull(NorteNor_PhotoAlbums_Photo.FindByID(photos[1].ID));
            // An anonymous DELETE through the upload handler gets an error status, which
            // HttpWebRequest raises as WebException. The file must survive it.
            Assert.Throws<System.Net.WebException>(() => Host.Post("DesktopModules/NorteNor_PhotoAlbums/Resource_jQueryFileUploadHandler.ashx?PortalId=0&ModuleId=1&type=DELETE&PhotoID=" + photos[1].ID, "", new Dictionary<string, string>()));
            Assert.True(File.Exists(Host.Root + "Portals/0/NorteNor_PhotoAlbums/1/0/" + names[1]));
            // The same DELETE as admin removes the stored file.
            Host.Post("DesktopModules/NorteNor_PhotoAlbums/Resource_jQueryFileUploadHandler.ashx?PortalId=0&ModuleId=1&type=DELETE&PhotoID=" + photos[1].ID, "admin", new Dictionary<string, string>());
            Assert.False(File.Exists(Host.Root + "Portals/0/NorteNor_PhotoAlbums/1/0/" + names[1]));
        }

        [Fact]
        public void AGalleryExportedThroughDnnIsImportedIntoAnEmptyOneAndSearchable()
        {
            string title = Unique("exported");
            NorteNor_PhotoAlbums_Album album = Host.Album(title);
            // A category linked to the album, to check that relationships survive the export and
            // import.
            NorteNor_PhotoAlbums_Categorys category = new NorteNor_PhotoAlbums_Categorys { ModuleId = 1, PortalId = 0, Name = Unique("travel"), Sort = 1 };
            category.Insert();
            NorteNor_PhotoAlbums_Category_Relationships.Update(album.ID, category.ID.ToString());
            // A module setting, to check that module settings are carried into the imported
            // module.
            new DotNetNuke.Entities.Modules.ModuleController().UpdateModuleSetting(1, "PhotoAlbums_PageSize", "7");
            // the cover and a linked photo have their files, a second linked photo has none
            string folder = Host.Root + "Portals/0/NorteNor_PhotoAlbums/1/" + album.ID + "/";
            Directory.CreateDirectory(folder);
            // Three photos: the cover, a linked photo with a file, and a linked photo without a
            // file (index 2).
            string[] photoNames = { Unique("cover"), Unique("local"), Unique("missing") };
            foreach (string name in photoNames)
            {
                NorteNor_PhotoAlbums_Photo photo = new NorteNor_PhotoAlbums_Photo { ModuleId = 1, PortalId = 0, AlbumID = album.ID, Name = name, FileName = name + ".jpg", FileSuffix = "jpg", LastUser = 1, CreateTime = DateTime.Now, LastTime = DateTime.Now };
                photo.Insert();
                if (name != photoNames[2])
                    using (Bitmap bitmap = new Bitmap(40, 30)) bitmap.Save(folder + photo.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                // The first photo becomes the album's cover through AdditionalPicture. The other
                // two are linked through AlbumPhoto rows.
                if (name == photoNames[0]) { album.AdditionalPicture = photo.ID; album.Update(); }
                else new NorteNor_PhotoAlbums_AlbumPhoto { AlbumID = album.ID, PhotoID = photo.ID }.Insert();
            }

            // DNN's export page for module 1, which shows the exported XML in a textarea with id
            // "export".
            string export = Host.Get("Default.aspx?tabid=2&ctl=ExportModule&mid=1", "admin");
            // Takes the textarea's text and HTML-decodes it back into XML.
            string xml = HttpUtility.HtmlDecode(Regex.Match(export, "<textarea id=\"export\"[^>]*>([^<]*)</textarea>").Groups[1].Value);
            Assert.Contains(title, xml);
            // the linked photo's address is given as a local file
            xml = Regex.Replace(xml, "http://[^<\\]]*/(" + photoNames[1] + ".jpg)", "file://" + folder + "$1");
            // Checks that the linked photo's http address was present and has been rewritten.
            Assert.Contains("file://", xml);
            // Imports the XML through DNN into module 6 on tab 4, which the test treats as an
            // empty gallery.
            Host.Post("Default.aspx?tabid=4&ctl=ImportModule&mid=6", "admin", new Dictionary<string, string> { { "txtImport", xml }, { "cmdImport", "Import" } });
            // Text that is not XML makes the import page show its error message instead of
            // importing.
            Assert.Contains("The content could not be imported.", Host.Post("Default.aspx?tabid=4&ctl=ImportModule&mid=6", "admin", new Dictionary<string, string> { { "txtImport", "not xml" }, { "cmdImport", "Import" } }));

            // Gives the module 6 finders below a request context.
            Host.Request(6, 1);
            NorteNor_PhotoAlbums_Album imported = NorteNor_PhotoAlbums_Album.FindAll("ModuleId", 6).Single(a => a.Title == title);
            NorteNor_PhotoAlbums_Categorys importedCategory = NorteNor_PhotoAlbums_Categorys.FindAll("ModuleId", 6).Single(c => c.Name == category.Name);
            // The relationship string is comma-separated album IDs, and the imported album must be
            // among those of the imported category.
            Assert.Contains(imported.ID.ToString(), NorteNor_PhotoAlbums_Category_Relationships.BuilderAlbumIDs(importedCategory.ID).Split(','));
            Assert.Equal("7", new DotNetNuke.Entities.Modules.ModuleController().GetModuleSettings(6)["PhotoAlbums_PageSize"]);
            // The imported album shows on tab 4's public page for an anonymous visitor.
            Assert.Contains(title, Host.Get("Default.aspx?tabid=4", ""));
            // the cover is fetched over http and stored; the local file and the missing photo add no record
            NorteNor_PhotoAlbums_Photo cover = NorteNor_PhotoAlbums_Photo.FindAll("Name", photoNames[0]).Single(p => p.ModuleId == 6);
            // The cover's file is stored under module 6's folder, in the subfolder named by its
            // new AlbumID.
            Assert.True(File.Exists(Host.Root + "Portals/0/NorteNor_PhotoAlbums/6/" + cover.AlbumID + "/" + cover.FileName));
            Assert.DoesNotContain(NorteNor_PhotoAlbums_Photo.FindAll("Name", photoNames[1]), p => p.ModuleId == 6);
            Assert.DoesNotContain(NorteNor_PhotoAlbums_Photo.FindAll("Name", photoNames[2]), p => p.ModuleId == 6);

            // DNN's search-items view for module 1 lists the original album by its ID.
            Assert.Contains("ID=" + album.ID, Host.Get("Default.aspx?tabid=2&ctl=SearchItems&mid=1", "admin"));

            // the helper's import of an XML string keeps a Chinese title
            Host.Request(6, 1);
            // Imports the same XML a second time, with the title prefixed, through
            // ImportExportHelper, bypassing DNN's import page.
            new ImportExportHelper { ModuleID = 6, UserId = 1 }.Import(xml.Replace(title, "相册" + title));
            Assert.Single(NorteNor_PhotoAlbums_Album.FindAll("Title", "相册" + title));
        }
    }
}
