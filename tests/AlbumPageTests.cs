/*
 * Exercises the album page end to end. Albums are seeded with Host.Album, and visitors' comments
 * are posted through the page's own form fields by the Comment helper. The stored rows are then
 * read back through the model classes to check status, threading and counts. Module settings for
 * module 1 (comment state, login, comments on, spam service, notification) are switched per test
 * and reset in finally blocks, since all tests share that module. Notification mails are read as
 * .eml files from App_Data/Mail under the host root.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using DotNetNuke.Entities.Modules;
using Xunit;

namespace NorteNor.Modules.PhotoAlbums.Tests
{
    /// <summary>The album page through the served host: the album, its comments and replies, spam, mail.</summary>
    public class AlbumPageTests
    {
        /// <summary>
        /// Settings are written directly for module 1, the gallery the tests request on tab 2.
        /// </summary>
        private static readonly ModuleController Settings = new ModuleController();

        /// <summary>A visitor's comment on the album, or a reply when replyTo names a comment ("@name" starts the text).</summary>
        private static NorteNor_PhotoAlbums_Comments Comment(NorteNor_PhotoAlbums_Album album, string name, string text, NorteNor_PhotoAlbums_Comments replyTo = null, bool mention = true)
        {
            // When mention is false, a reply still posts the reply hidden fields but drops the
            // "@name" prefix. The threading test uses this to show that the mention decides
            // whether the post becomes a reply.
            Dictionary<string, string> fields = new Dictionary<string, string>
            {
                { "CtlTextArea1", replyTo != null && mention ? "@" + replyTo.UserName + " " + text : text },
                { "CtlTextUserName1", name }, { "CtlTextEmail1", name.ToLower() + "@localhost" },
                { "ctr1$list$SubmitButton", "Submit comment" }
            };
            if (replyTo != null)
            {
                fields["ctr1$list$hfReply_ID"] = replyTo.ID.ToString();
                fields["ctr1$list$hfReply_UserName"] = replyTo.UserName;
            }
            // Posted as an anonymous visitor, with a name and email address derived from the name,
            // e.g. "Ann" gives ann@localhost.
            Host.Post("Default.aspx?tabid=2&ID=" + album.ID, "", fields);
            // The album's last stored comment is taken as the one just posted. When the post is
            // refused, that is the previous comment, which the tests use to detect a rejection.
            return NorteNor_PhotoAlbums_Comments.FindAll("AlbumID", album.ID).Last();
        }

        [Fact]
        public void AnAlbumIsShownAndCounted()
        {
            string tag = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Each of the other albums shares exactly one tag with the shown album, so both count
            // as related.
            NorteNor_PhotoAlbums_Album older = Host.Album("older album", a => a.Tags = tag + "a");
            Host.Album("related album", a => a.Tags = "sea," + tag + "b");
            NorteNor_PhotoAlbums_Album album = Host.Album("shown album", a => a.Tags = tag + "a, " + tag + "b");
            NorteNor_PhotoAlbums_Album hidden = Host.Album("hidden album", a => a.ViewStatus = (int)EnumAlbumsDisplay.Only_you);

            string page = Host.Get("Default.aspx?tabid=2&ID=" + album.ID, "");
            Assert.Contains("shown album", page);
            Assert.Contains("ID=" + older.ID + "\">", page);
            // The pa-title anchors list only related albums, the later one first. The hidden
            // Only_you album is not among them.
            Assert.Equal(new[] { "related album", "older album" }, Regex.Matches(page, "class=\"pa-title\" href=\"[^\"]*\">([^<]*)</a>").Cast<Match>().Select(m => m.Groups[1].Value));
            Assert.Contains("<meta property=\"og:title\" content=\"shown album\" />", page);
            // The link for the second tag is pulled from the page and HTML-decoded. Following it
            // gives a tag search that finds the related album.
            Assert.Contains("related album", Host.Get(System.Web.HttpUtility.HtmlDecode(Regex.Match(page, "href=\"/([^\"]*SearchTag=[^\"]*)\"[^>]*>\\s*" + tag + "b<").Groups[1].Value), ""));
            // The single anonymous request above is the album's only view so far.
            Assert.Equal(1, NorteNor_PhotoAlbums_Album.FindByID(album.ID).ViewCount);
            Assert.Contains("You may not view this album.", Host.Get("Default.aspx?tabid=2&ID=" + hidden.ID, "user"));
            Assert.Contains("<h2 class=\"pa-title\">hidden album", Host.Get("Default.aspx?tabid=2&ID=" + hidden.ID, "admin"));
            // An unknown album ID gives a result starting with "Location: " rather than a page.
            Assert.StartsWith("Location: ", Host.Get("Default.aspx?tabid=2&ID=999999", ""));
        }

        [Fact]
        public void APhotoHasItsOwnPage()
        {
            NorteNor_PhotoAlbums_Album album = Host.Album("photographed album");
            // Photos live under Portals/0/NorteNor_PhotoAlbums/<module>/<album>/. Here the file is
            // written directly and its row inserted by hand, without uploading.
            string folder = Host.Root + "Portals/0/NorteNor_PhotoAlbums/1/" + album.ID + "/";
            Directory.CreateDirectory(folder);
            using (Bitmap bitmap = new Bitmap(321, 123)) bitmap.Save(folder + "page.jpg", ImageFormat.Jpeg);
            NorteNor_PhotoAlbums_Photo photo = new NorteNor_PhotoAlbums_Photo { ModuleId = 1, PortalId = 0, AlbumID = album.ID, FileName = "page.jpg", FileSuffix = "jpg", CreateTime = DateTime.Now };
            photo.Insert();

            string page = Host.Get("Default.aspx?tabid=2&Token=photo&PhotoID=" + photo.ID, "");
            // The image URL is taken from the photo block and HTML-decoded. Downloading it must
            // give the full 321 by 123 picture, not a thumbnail.
            string src = System.Web.HttpUtility.HtmlDecode(Regex.Match(page, "<div class=\"pa-photo\">\\s*<img src=\"/([^\"]*)\"").Groups[1].Value);
            using (WebClient client = new WebClient())
            using (Image image = Image.FromStream(new MemoryStream(client.DownloadData(Host.Url + src))))
                Assert.Equal(new Size(321, 123), image.Size);
        }

        [Fact]
        public void CommentsWaitOrShowAndRepliesJoinTheirThread()
        {
            NorteNor_PhotoAlbums_Album album = Host.Album("commented album");
            NorteNor_PhotoAlbums_Comments first = Comment(album, "Ann", "Waiting comment");
            Assert.Equal((int)EnumCommentStatus.Pending, first.Status);
            // A new comment waits as Pending and starts its own thread: its LevelID equals its own
            // ID.
            Assert.Equal(first.ID, first.LevelID);
            Assert.DoesNotContain("Waiting comment", Host.Get("Default.aspx?tabid=2&ID=" + album.ID, ""));

            // Initial state 1 shows new comments at once. The finally block sets 0 again.
            Settings.UpdateModuleSetting(1, "PhotoAlbums_CommentInitialstate", "1");
            try
            {
                NorteNor_PhotoAlbums_Comments root = Comment(album, "Bob", "Shown comment");
                NorteNor_PhotoAlbums_Comments reply = Comment(album, "Cid", "first reply", root);
                NorteNor_PhotoAlbums_Comments replyToReply = Comment(album, "Dee", "second reply", reply);
                NorteNor_PhotoAlbums_Comments notAReply = Comment(album, "Eve", "no mention", root, false);

                // A reply takes the root as both parent and level. A reply to a reply is also
                // parented to the root, so threads stay one level deep. Without the @name prefix,
                // the post has ParentID 0.
                Assert.Equal(new[] { root.ID, root.ID }, new[] { reply.ParentID, reply.LevelID });
                Assert.Equal(root.ID, replyToReply.ParentID);
                Assert.Equal(0, notAReply.ParentID);
                // Four approved comments are counted (Bob, Cid, Dee, Eve). Ann's pending comment
                // is not.
                Assert.Equal(4, NorteNor_PhotoAlbums_Album.FindByID(album.ID).CommentCount);
                NorteNor_PhotoAlbums_Comments marked = Comment(album, "O'Neil", "a <b>bold</b> word");
                string page = Host.Get("Default.aspx?tabid=2&ID=" + album.ID, "");
                Assert.Contains("Shown comment", page);
                Assert.Contains("second reply", page);
                Assert.Contains("a &lt;b&gt;bold&lt;/b&gt; word", page);
                Assert.Contains("Reply('O\\u0027Neil'," + marked.ID + ")", page);

                // the page's own rules hold for a posted comment too: a login where one is asked, comments on, an album the poster may view
                Settings.UpdateModuleSetting(1, "PhotoAlbums_LoginComment", "1");
                // Each refused post leaves the O'Neil comment as the album's last, so Comment
                // returns it again.
                Assert.Equal(marked.ID, Comment(album, "Kim", "no login").ID);
                Settings.UpdateModuleSetting(1, "PhotoAlbums_LoginComment", "0");
                Settings.UpdateModuleSetting(1, "PhotoAlbums_EnabledComment", "0");
                Assert.Equal(marked.ID, Comment(album, "Kim", "comments off").ID);
                Settings.UpdateModuleSetting(1, "PhotoAlbums_EnabledComment", "1");
                // As Only_you, the album is no longer viewable by the anonymous poster.
                album.ViewStatus = (int)EnumAlbumsDisplay.Only_you;
                album.Update();
                Assert.Equal(marked.ID, Comment(album, "Kim", "hidden album").ID);
            }
            finally
            {
                Settings.UpdateModuleSetting(1, "PhotoAlbums_CommentInitialstate", "0");
                Settings.UpdateModuleSetting(1, "PhotoAlbums_LoginComment", "0");
                Settings.UpdateModuleSetting(1, "PhotoAlbums_EnabledComment", "1");
            }
        }

        [Fact]
        public void TheSpamServiceJudgesAndMailsGoToTheAuthorAndTheRepliedCommenter()
        {
            NorteNor_PhotoAlbums_Album album = Host.Album("guarded album");
            // The filter row names the Akismet filter class by assembly and type. The settings
            // then pick it by ID and give it a key and a site URL, each read with that ID as
            // suffix.
            NorteNor_PhotoAlbums_FilterServices filter = new NorteNor_PhotoAlbums_FilterServices
            {
                ModuleId = 1, FilterName = "AkismetFilter", DllName = "NorteNor.Modules.PhotoAlbums", ClassName = "NorteNor.Modules.PhotoAlbums.Filter.AkismetFilter"
            };
            filter.Insert();
            Settings.UpdateModuleSetting(1, "PhotoAlbums_FilterServices", filter.ID.ToString());
            Settings.UpdateModuleSetting(1, "PhotoAlbums_FilterServices_ApiKey_" + filter.ID, "test-key");
            Settings.UpdateModuleSetting(1, "PhotoAlbums_FilterServices_SiteURL_" + filter.ID, "http://localhost/");
            Settings.UpdateModuleSetting(1, "PhotoAlbums_EnabledAnti_spamServices", "1");
            Settings.UpdateModuleSetting(1, "PhotoAlbums_CommentNotification", "1");
            string mail = Host.Root + "App_Data/Mail";
            try
            {
                NorteNor_PhotoAlbums_Comments ham = Comment(album, "Fay", "Nice light in these");
                NorteNor_PhotoAlbums_Comments spam = Comment(album, "Gus", "cheap viagra here");
                // Each verdict comes from the service. The ham is Approved even though the initial
                // state is Pending, and the spam is stored as Spam.
                Assert.Equal((int)EnumCommentStatus.Approved, ham.Status);
                Assert.Equal((int)EnumCommentStatus.Spam, spam.Status);
                NorteNor_PhotoAlbums_FilterServices counted = NorteNor_PhotoAlbums_FilterServices.FindByID(filter.ID);
                // The filter row counts two checks, one spam and no errors.
                Assert.Equal(new[] { 2, 1, 0 }, new[] { counted.CheckCount, counted.SpamCount, counted.ErrorCount });

                // Hal replies to Fay with markup in the text. Notification mails go to the
                // administrator and to Fay.
                Comment(album, "Hal", "Agreed <b>so</b>", ham);
                string all = "";
                // Mails can show up after the post returns, so the folder is read up to 50 times,
                // 100 ms apart, about five seconds in all.
                for (int i = 0; i < 50 && !all.Contains("From: hal@localhost\r\nTo: admin@localhost"); i++, System.Threading.Thread.Sleep(100))
                    all = string.Join("\n", Directory.GetFiles(mail, "*.eml").Select(File.ReadAllText));
                Assert.Contains("From: hal@localhost\r\nTo: admin@localhost", all);
                Assert.Contains("From: hal@localhost\r\nTo: fay@localhost", all);
                Assert.Contains("guarded album", all);
                // the mails' bodies (base64) carry the commenter's text encoded
                Assert.Contains("Agreed &lt;b&gt;so&lt;/b&gt;", string.Join("\n", Directory.GetFiles(mail, "*.eml").Select(f => System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(f).Split(new[] { "\r\n\r\n" }, 2, StringSplitOptions.None)[1])))));
                // The administrator applies status 2 to Fay's comment in the comment manager.
                // After that, the service judges the same text from Ivo as Spam.
                Host.Post("DesktopModules/NorteNor_PhotoAlbums/Index_Manager.aspx?PortalId=0&TabId=2&ModuleId=1&Token=Comments", "admin", new Dictionary<string, string> { { "Checkbox", ham.ID.ToString() }, { "Comments$ddlStatus", "2" }, { "Comments$btnApply", "Apply" } });
                Assert.Equal((int)EnumCommentStatus.Spam, Comment(album, "Ivo", "Nice light in these").Status);
            }
            finally
            {
                // Spam checks and notification are turned off again so later comments are not
                // judged or mailed.
                Settings.UpdateModuleSetting(1, "PhotoAlbums_EnabledAnti_spamServices", "0");
                Settings.UpdateModuleSetting(1, "PhotoAlbums_CommentNotification", "0");
            }
        }
    }
}
