using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using DotNetNuke.Entities.Modules;
using Xunit;

namespace NorteNor.Modules.PhotoAlbums.Tests
{
    /// <summary>The DNN Settings of a widget: bind it to one gallery module of the portal.</summary>
    public class SettingsTests
    {
        /// <summary>The settings control as the host page loads it for a module, signed in as a user.</summary>
        private class SettingsForm : Settings
        {
            public SettingsForm(int moduleId, int userId)
            {
                ModuleConfiguration = Host.Request(moduleId, userId);
                ddlModule = new DropDownList();
                Page = new Page();
                LoadSettings();
            }

            public DropDownList List { get { return ddlModule; } }
        }

        [Fact]
        public void ChosenGalleryIsKeptInTheWidgetsSettings()
        {
            SettingsForm form = new SettingsForm(3, 1);
            Assert.Equal(new[] { "Photos -> Photo Albums", "Photos -> Team -> Team Albums", "Imported -> Imported Albums" }, form.List.Items.Cast<ListItem>().Select(i => i.Text));

            form.List.SelectedValue = "3-2";
            form.UpdateSettings();

            Assert.Equal("2", new ModuleController().GetModuleSettings(3)["PhotoAlbums_ModuleID"]);
            Assert.Equal("3-2", new SettingsForm(3, 1).List.SelectedValue);
        }

        [Fact]
        public void ListsOnlyTheGalleriesTheUserMayEdit()
        {
            Assert.Equal(new[] { "3-2" }, new SettingsForm(4, 2).List.Items.Cast<ListItem>().Select(i => i.Value));
            Assert.Empty(new SettingsForm(4, 0).List.Items);
        }
    }
}
