/*
 * Drives the tabbed back office that DNN's Manager control key serves for module 1. It checks the
 * tabs an administrator sees, that a tag saved in one tab shows up there afterwards, and that a
 * user without edit rights is refused.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace NorteNor.Modules.PhotoAlbums.Tests
{
    /// <summary>The tabbed back office under DNN's control key Manager (Setting_TonkenCenter) through the served host.</summary>
    public class TokenCenterTests
    {
        private const string Manager = "Default.aspx?tabid=2&ctl=Manager&mid=1&Token=";

        [Fact]
        public void AdministratorsWorkInTheTabsAndUsersWithoutEditRightsAreRefused()
        {
            string list = Host.Get(Manager + "ManagerList", "admin");
            // The ManagerList tab must be the selected one, and its link must carry its own token.
            Assert.Contains("ui-tabs-selected ui-state-active\"><a href=\"/Default.aspx?tabid=2&ctl=Manager&mid=1&Token=ManagerList\"", list);
            foreach (string token in new[] { "Category", "Tags", "CommentList", "Skin_Options", "Effect_Options", "Setting", "License" })
                Assert.Contains("&ctl=Manager&mid=1&Token=" + token, list);
            Assert.Contains("Add new album", list);

            // a tag saved in its tab is listed there
            string name = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The field names follow the full naming-container path of the Tags control inside the
            // tabs. Without that path the posted values would not reach its text box or button.
            Host.Submit(Manager + "Tags", "admin", new Dictionary<string, string>
            {
                { "ctr1$rpJqueryPanels$ctl02$Tags$txtName", name }, { "ctr1$rpJqueryPanels$ctl02$Tags$cmdUpdate", "Save" }
            });
            Assert.Contains(name, Host.Get(Manager + "Tags", "admin"));

            // The plain user gets the refusal text, and none of the tabbed panel's markup is
            // rendered.
            Assert.Contains("Access denied", Host.Get(Manager + "ManagerList", "user"));
            Assert.DoesNotContain("PhotoAlbums_TokenCenter", Host.Get(Manager + "ManagerList", "user"));
        }
    }
}
