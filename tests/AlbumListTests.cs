/*
 * Drives the gallery's list view over the served host. Each test seeds albums through Host.Album,
 * fetches pages with Host.Get as an anonymous visitor (""), the registered "user" or "admin", and
 * checks the markup for what is listed, hidden, paged, sorted and escaped. Titles carry a random
 * word so that the search filters out albums left by other tests. Module settings and the licence
 * record are put back in finally blocks because every test shares the host and its data.
 */
using System;
using System.IO;
using Xunit;

namespace NorteNor.Modules.PhotoAlbums.Tests
{
    /// <summary>The gallery's main view through the served host: album list, editor bar, licence notice.</summary>
    public class AlbumListTests
    {
        [Fact]
        public void VisitorsSeeThePublishedAlbumsTheFiltersChoose()
        {
            // Eight hex digits of a fresh GUID behind a letter make a search word unique to this
            // run.
            string word = "w" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Host.Album(word + " seaside", a => a.Tags = "beach,sun");
            Host.Album(word + " draft", a => a.Status = (int)EnumAlbumStatus.Draft);
            Host.Album(word + " later", a => a.PublishTime = DateTime.Now.AddDays(2));
            Host.Album(word + " ended", a => a.EndTime = DateTime.Now.AddDays(-1));
            Host.Album(word + " private", a => { a.ViewStatus = (int)EnumAlbumsDisplay.Only_you; a.CreateUser = 2; });

            // Only the seaside album passes every filter. The others are a draft, one not yet
            // published, one already ended, and one visible only to its creator, account 2.
            string page = Host.Get("Default.aspx?tabid=2&Search=" + word, "");
            Assert.Contains(word + " seaside", page);
            Assert.DoesNotContain(word + " draft", page);
            Assert.DoesNotContain(word + " later", page);
            Assert.DoesNotContain(word + " ended", page);
            Assert.DoesNotContain(word + " private", page);
            Assert.Contains("Search", page);
            // The registered user is account 2, the private album's creator, so the same search
            // shows it to them.
            Assert.Contains(word + " private", Host.Get("Default.aspx?tabid=2&Search=" + word, "user"));
            Assert.Contains(word + " seaside", Host.Get("Default.aspx?tabid=2&SearchTag=beach", ""));
            Assert.DoesNotContain(word + " seaside", Host.Get("Default.aspx?tabid=2&SearchTag=snow", ""));
            // The tag from the query string is shown HTML-encoded inside strong, so markup sent in
            // it is not rendered.
            Assert.Contains("<strong>&lt;b&gt;sun&lt;/b&gt;</strong>", Host.Get("Default.aspx?tabid=2&SearchTag=%3Cb%3Esun%3C/b%3E", ""));
        }

        [Fact]
        public void PagesFollowTheSortSetting()
        {
            string word = "p" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Twelve albums, oldest first. Newest first, 02 is eleventh, so keeping it off page
            // one while 12 is there means at most ten per page.
            for (int i = 1; i <= 12; i++)
                Host.Album(string.Format("{0} {1:00}", word, i));

            string first = Host.Get("Default.aspx?tabid=2&Search=" + word, "");
            Assert.Contains(word + " 12", first);
            Assert.DoesNotContain(word + " 02", first);
            string second = Host.Get("Default.aspx?tabid=2&PageIndex1=2&Search=" + word, "");
            Assert.Contains(word + " 02", second);
            Assert.DoesNotContain(word + " 12", second);
            // With Author=1 in the query, the link to page 2 keeps that value, with the &
            // HTML-encoded as &amp;.
            Assert.Contains("Author=1&amp;pageindex1=2", Host.Get("Default.aspx?tabid=2&Search=" + word + "&Author=1", ""));

            DotNetNuke.Entities.Modules.ModuleController settings = new DotNetNuke.Entities.Modules.ModuleController();
            // Under sort setting 2, 01 comes before 02 and 12 leaves the first page. The finally
            // block restores 0 so that other tests see the default order.
            settings.UpdateModuleSetting(1, "PhotoAlbums_Sortby", "2");
            try
            {
                string byTitle = Host.Get("Default.aspx?tabid=2&Search=" + word, "");
                Assert.True(byTitle.IndexOf(word + " 01") < byTitle.IndexOf(word + " 02"));
                Assert.DoesNotContain(word + " 12", byTitle);
            }
            finally
            {
                settings.UpdateModuleSetting(1, "PhotoAlbums_Sortby", "0");
            }
        }

        [Fact]
        public void EditorsGetTheBarAndEveryoneTheTrialNotice()
        {
            // The Message value from the query string is echoed on the page for the administrator.
            string admin = Host.Get("Default.aspx?tabid=2&Message=Saved", "admin");
            Assert.Contains("Index_Manager.aspx?PortalId=0&amp;TabId=2&amp;ModuleId=1&amp;Token=Album&amp;language=en-US", admin);
            Assert.Contains("Token=License", admin);
            Assert.Contains("Saved", admin);
            Assert.Contains("Trial Version", admin);

            string registered = Host.Get("Default.aspx?tabid=2", "user");
            Assert.DoesNotContain("Index_Manager.aspx", registered);
            Assert.Contains("Trial Version", registered);
            // On tab 3 the same user is offered the album editor link that tab 2 does not give
            // them.
            Assert.Contains("Token=Album", Host.Get("Default.aspx?tabid=3", "user"));
        }

        [Fact]
        public void AnEndedTrialHidesTheAlbums()
        {
            Host.Album("trial album");
            // The page is requested before the licence record is read, so the file exists when it
            // is saved.
            Host.Get("Default.aspx?tabid=2", "");
            string record = Host.Root + "App_Data/License2/NorteNor.PhotoAlbums.licence";
            string kept = File.ReadAllText(record);
            try
            {
                // A start date 31 days back, in round-trip format, puts the trial past its end.
                File.WriteAllText(record, "Started=" + DateTime.Now.AddDays(-31).ToString("o"));
                string page = Host.Get("Default.aspx?tabid=2", "");
                Assert.Contains("The trial of this module has ended", page);
                Assert.DoesNotContain("trial album", page);
            }
            finally
            {
                File.WriteAllText(record, kept);
            }
            // Once the saved text is restored, the album is listed again.
            Assert.Contains("trial album", Host.Get("Default.aspx?tabid=2", ""));
        }
    }
}
