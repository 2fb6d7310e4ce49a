/*
 * Checks the widgets that point at gallery module 1 on tab 2: the search box on tab 1, the
 * calendar, and the dashboard. Bind writes the two settings that make a widget module target that
 * gallery. Each test then reads the rendered page or the redirect that a post produces. Unique
 * random words in album names keep each test's assertions apart from data left by other tests.
 */
using System;
using System.Collections.Generic;
using DotNetNuke.Entities.Modules;
using Xunit;

namespace NorteNor.Modules.PhotoAlbums.Tests
{
    /// <summary>The widgets bound to the gallery through the served host: search box, calendar, dashboard.</summary>
    public class WidgetTests
    {
        /// <summary>
        /// One shared controller serves every test for reading and writing module settings.
        /// </summary>
        private static readonly ModuleController Settings = new ModuleController();

        /// <summary>
        /// Binds a widget by pointing its settings at module 1 on tab 2.
        /// </summary>
        private static void Bind(int moduleId)
        {
            Settings.UpdateModuleSetting(moduleId, "PhotoAlbums_ModuleID", "1");
            Settings.UpdateModuleSetting(moduleId, "PhotoAlbums_TabID", "2");
        }

        [Fact]
        public void TheSearchBoxAsksToBeBoundThenSendsToTheGallery()
        {
            // Pointing the search box at its own module id 4 leaves it unbound, so it shows the
            // bind prompt.
            Settings.UpdateModuleSetting(4, "PhotoAlbums_ModuleID", "4");
            Assert.Contains("Bind this search box", Host.Get("Default.aspx?tabid=1", ""));
            Bind(4);
            Assert.Contains("SctlText1", Host.Get("Default.aspx?tabid=1", ""));
            // The Search query value is echoed into the box, with its quotes HTML-encoded.
            Assert.Contains("SctlText1\" Value=\"&quot;red&quot; boat\"", Host.Get("Default.aspx?tabid=1&Search=%22red%22+boat", ""));

            string sent = Host.Post("Default.aspx?tabid=1", "", new Dictionary<string, string> { { "SctlText1", "red boat" }, { "ctr4$SearchButton", "Search" } });
            // The posted words reach the gallery tab with the space encoded as a plus.
            Assert.Equal("Location: /Default.aspx?tabid=2&Search=red+boat", sent);
        }

        [Fact]
        public void TheCalendarSendsTheChosenDayToTheGallery()
        {
            string word = "c" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Publishing an hour after midnight puts the album on today's date.
            Host.Album(word + " today", a => a.PublishTime = DateTime.Today.AddHours(1));
            Bind(5);
            string sent = Host.Post("Default.aspx?tabid=2", "", new Dictionary<string, string> { { "ctr5$hfDatepicker", DateTime.Today.ToString("yyyy-MM-dd") }, { "ctr5$SearchButton", "" } });
            Assert.Equal("Location: /Default.aspx?tabid=2&Calendar=" + DateTime.Today.ToString("yyyy-MM-dd"), sent);

            Assert.Contains(word + " today", Host.Get(sent.Substring("Location: /".Length), ""));
            // Asking for a day three days earlier must not list today's album.
            Assert.DoesNotContain(word + " today", Host.Get("Default.aspx?tabid=2&Calendar=" + DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd"), ""));
        }

        [Fact]
        public void TheDashboardShowsTheGallerysDataThroughEachEffect()
        {
            string word = "d" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The album is published today and tagged, so the calendar, archive, tags and ranking
            // effects can all show it.
            NorteNor_PhotoAlbums_Album album = Host.Album(word + " album", a => { a.Tags = word + "tag"; a.PublishTime = DateTime.Today.AddHours(1); a.PhotoCount = 3; });
            // This album is visible only to its owner, so no listing may show it.
            Host.Album(word + " hidden", a => a.ViewStatus = (int)EnumAlbumsDisplay.Only_you);
            NorteNor_PhotoAlbums_Tags.Update(album);
            NorteNor_PhotoAlbums_Categorys category = new NorteNor_PhotoAlbums_Categorys { ModuleId = 1, PortalId = 0, Name = word + " category", Sort = 99 };
            category.Insert();
            NorteNor_PhotoAlbums_Category_Relationships.Update(album.ID, category.ID.ToString());
            Bind(3);
            // A display size of 99 keeps the new entries from being cut off by older gallery data.
            Settings.UpdateModuleSetting(3, "PhotoAlbums_DashBoard_DisplaySize", "99");

            // The archive link uses the month without a leading zero, so a March date gives the
            // suffix -3.
            Dictionary<string, string> shown = new Dictionary<string, string>
            {
                { "Effect_01_PhotoList", word + " album" },
                { "Effect_02_Categories", word + " category" },
                { "Effect_03_Archive", "Archive=" + DateTime.Today.ToString("yyyy-M") },
                { "Effect_04_Calendar", word + " album" },
                { "Effect_05_Tags", word + "tag" },
                { "Effect_06_RankingList", word + " album" }
            };
            try
            {
                foreach (KeyValuePair<string, string> effect in shown)
                {
                    Settings.UpdateModuleSetting(3, "PhotoAlbums_EffectName", effect.Key);
                    // Tab 1 re-renders the dashboard with each effect in turn, and every effect
                    // must show its expected text.
                    Assert.Contains(effect.Value, Host.Get("Default.aspx?tabid=1", ""));
                }
            }
            finally
            {
                Settings.UpdateModuleSetting(3, "PhotoAlbums_EffectName", "Effect_01_PhotoList");
            }
            string photoList = Host.Get("Default.aspx?tabid=1", "admin");
            // The rendered count is expected to be 0 even though PhotoCount was set to 3.
            Assert.Matches(word + " album</a>\\s*<span class=\"pa-count\">0<", photoList);
            // Even an administrator's page must not list the owner-only album.
            Assert.DoesNotContain(word + " hidden", photoList);
        }
    }
}
