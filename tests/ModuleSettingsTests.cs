using DotNetNuke.Entities.Modules;
using Xunit;

namespace NorteNor.Modules.PhotoAlbums.Tests
{
    /// <summary>The settings facade of the module's controls.</summary>
    public class ModuleSettingsTests
    {
        [Fact]
        public void AWidgetReadsTheShippedDefaultsThenItsBoundGallerysSettings()
        {
            basePortalModule widget = new basePortalModule { ModuleConfiguration = Host.Request(5, 1) };
            widget.UpdateModuleSetting("PhotoAlbums_ModuleID", "5");
            Assert.Equal(5, widget.Settings_ModuleID);
            Assert.Equal("Skin_01_AnythingSlider", widget.Settings_SkinName);
            Assert.Equal("Default", widget.Settings_SkinThemeName);
            Assert.Equal("Effect_01_ImagesLoaded", widget.Settings_SkinEffectName);
            Assert.Equal("ID", widget.Settings_Seo_UrlParameterName);
            Assert.Equal(10, widget.PageSize);
            Assert.Equal(0, widget.Sortby);

            ModuleController controller = new ModuleController();
            controller.UpdateModuleSetting(2, "PhotoAlbums_PageSize", "4");
            controller.UpdateModuleSetting(2, "PhotoAlbums_Seo_UrlParameterName", "AlbumID");
            widget.UpdateModuleSetting("PhotoAlbums_ModuleID", "2");
            widget.UpdateModuleSetting("PhotoAlbums_TabID", "3");

            Assert.Equal(2, widget.Settings_ModuleID);
            Assert.Equal(3, widget.Settings_TabInfo.TabID);
            Assert.Equal(4, widget.PageSize);
            Assert.Equal("AlbumID", widget.Settings_Seo_UrlParameterName);
            // the key export and import use for a package's option
            Assert.Equal("GallerySkin_01_AnythingSlider_LoadDisplay", widget.SettingsFormat(widget.Settings_SkinName, "LoadDisplay"));
        }
    }
}
