/*
 * Drives the gallery's back-office manager page through the served host and checks both what each
 * page renders and what it persists. The page-size test and the skin test each change module 1's
 * stored settings and restore them in a finally block, so later tests see the default gallery
 * again. SkinZip builds upload payloads in memory from the shipped skin folder, so the install
 * tests need no fixture files. The licence test only reads and posts and changes nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using DotNetNuke.Entities.Modules;
using Xunit;

namespace NorteNor.Modules.PhotoAlbums.Tests
{
    /// <summary>The settings pages, skins and the licence page of the back office, through the served host.</summary>
    public class SettingsPagesTests
    {
        /// <summary>
        /// Each test appends the page's token to this query to pick the manager screen it drives.
        /// </summary>
        private const string Manager = "DesktopModules/NorteNor_PhotoAlbums/Index_Manager.aspx?PortalId=0&TabId=2&ModuleId=1&Token=";
        private static readonly string Skins = Host.Root + "DesktopModules/NorteNor_PhotoAlbums/Skins/";

        /// <summary>A zip of the shipped skin under another name, with the extra entries given.</summary>
        private static byte[] SkinZip(string name, params string[] extraEntries)
        {
            // The archive is only complete once the ZipArchive is disposed, so the bytes are read
            // after the inner using block ends.
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    // Every file under the shipped skin folder is copied, so the package holds a
                    // complete working skin under the new folder name.
                    string source = Skins + "Skin_01_AnythingSlider/";
                    foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                    {
                        string entry = name + "/" + file.Substring(source.Length);
                        using (Stream target = zip.CreateEntry(entry).Open())
                        {
                            byte[] content = File.ReadAllBytes(file);
                            // Only SkinDB.xml is rewritten. Its references to the shipped folder
                            // become the new name so the installed skin describes itself, and
                            // every other file is copied byte for byte.
                            if (entry.EndsWith("SkinDB.xml")) content = System.Text.Encoding.UTF8.GetBytes(File.ReadAllText(file).Replace("Skin_01_AnythingSlider", name));
                            target.Write(content, 0, content.Length);
                        }
                    }
                    // Each extra entry holds a short server-tag body at the given path, which is
                    // what the refusal cases rely on.
                    foreach (string extra in extraEntries)
                        using (StreamWriter writer = new StreamWriter(zip.CreateEntry(extra).Open())) writer.Write("<% %>");
                }
                // The stream is read here, after the archive's disposal has written its central
                // directory.
                return stream.ToArray();
            }
        }

        [Fact]
        public void ASavedPageSizeChangesTheGallery()
        {
            // Two albums make a page size of 1 produce a second page, so a link to page 2 can
            // appear.
            for (int i = 0; i < 2; i++)
                Host.Album("paged " + i);
            try
            {
                Host.Submit(Manager + "Setting", "admin", new Dictionary<string, string> { { "Setting$txtPageSize", "1" }, { "Setting$cmdUpdate", "Update" } });
                Assert.Equal("1", new ModuleController().GetModuleSettings(1)["PhotoAlbums_PageSize"]);
                // With one album per page, the gallery must link to page index 2.
                Assert.Contains("pageindex1=2", Host.Get("Default.aspx?tabid=2", "").ToLower());
            }
            finally
            {
                // The default size of 10 is restored even when an assertion fails, so other tests
                // see unpaged galleries.
                Host.Submit(Manager + "Setting", "admin", new Dictionary<string, string> { { "Setting$txtPageSize", "10" }, { "Setting$cmdUpdate", "Update" } });
            }
        }

        [Fact]
        public void AnInstalledSkinIsAppliedAndItsStyleEditedButABadZipIsRefused()
        {
            ModuleController settings = new ModuleController();
            try
            {
                // A zip that carries an .aspx entry must not leave that page on disk.
                Host.Submit(Manager + "Skin_Install", "admin", new Dictionary<string, string> { { "Skin_Install$cmdUpdate", "Install" } }, "Skin_Install$fuThemeFile", "Skin_08_Bad.zip", SkinZip("Skin_08_Bad", "Skin_08_Bad/evil.aspx"));
                Assert.False(File.Exists(Skins + "Skin_08_Bad/evil.aspx"));
                // An entry whose path climbs two folders up from the skin's folder must not be
                // written outside the Skins folder.
                Host.Submit(Manager + "Skin_Install", "admin", new Dictionary<string, string> { { "Skin_Install$cmdUpdate", "Install" } }, "Skin_Install$fuThemeFile", "Skin_07_Escape.zip", SkinZip("Skin_07_Escape", "../../escaped.css"));
                Assert.False(File.Exists(Skins + "../escaped.css"));
                // A valid zip uploaded under an .aspx file name must be refused outright, so no
                // skin folder appears.
                Host.Submit(Manager + "Skin_Install", "admin", new Dictionary<string, string> { { "Skin_Install$cmdUpdate", "Install" } }, "Skin_Install$fuThemeFile", "Skin_10_Page.aspx", SkinZip("Skin_10_Page"));
                Assert.False(Directory.Exists(Skins + "Skin_10_Page"));

                // A plain copy of the shipped skin must install and unpack its files.
                Host.Submit(Manager + "Skin_Install", "admin", new Dictionary<string, string> { { "Skin_Install$cmdUpdate", "Install" } }, "Skin_Install$fuThemeFile", "Skin_09_Test.zip", SkinZip("Skin_09_Test"));
                Assert.True(File.Exists(Skins + "Skin_09_Test/Skin_AlbumList.html"));

                string list = Host.Get(Manager + "Skin_Skins", "admin");
                // The search starts at the new skin's name so the first btnApply found belongs to
                // its row. The pattern accepts the quote either HTML-encoded or literal and
                // captures the control id passed to __doPostBack.
                string apply = Regex.Match(list.Substring(list.IndexOf("Skin_09_Test")), "__doPostBack\\((?:&#39;|')([^&']*btnApply)").Groups[1].Value;
                // A postback carrying that id as event target clicks the apply button.
                Host.Post(Manager + "Skin_Skins", "admin", new Dictionary<string, string> { { "__EVENTTARGET", apply }, { "__EVENTARGUMENT", "" } });
                Assert.Equal("Skin_09_Test", settings.GetModuleSettings(1)["PhotoAlbums_SkinName"]);
                Assert.Contains("Skins/Skin_09_Test/Themes/Default/Style.css", Host.Get("Default.aspx?tabid=2", ""));

                // With Skin_09_Test applied, the style editor writes to that skin's Default theme
                // stylesheet.
                Host.Submit(Manager + "Skin_Style", "admin", new Dictionary<string, string> { { "Skin_Style$txtContent", ".pa-title { color: teal; }" }, { "Skin_Style$cmdUpdate", "Save" } });
                Assert.Equal(".pa-title { color: teal; }", File.ReadAllText(Skins + "Skin_09_Test/Themes/Default/Style.css").Trim());

                // The Themes folder is removed, and saving the options must still end in a
                // redirect.
                Directory.Delete(Skins + "Skin_09_Test/Themes", true);
                Assert.StartsWith("Location: ", Host.Submit(Manager + "Skin_Options", "admin", new Dictionary<string, string> { { "Skin_Options$cmdUpdate", "Update" } }));
            }
            finally
            {
                // The shipped skin and the Default theme are restored, and every folder a case may
                // have created is deleted if present.
                settings.UpdateModuleSetting(1, "PhotoAlbums_SkinName", "Skin_01_AnythingSlider");
                settings.UpdateModuleSetting(1, "PhotoAlbums_SkinThemeName", "Default");
                foreach (string folder in new[] { "Skin_07_Escape", "Skin_08_Bad", "Skin_09_Test", "Skin_10_Page" })
                    if (Directory.Exists(Skins + folder)) Directory.Delete(Skins + folder, true);
            }
        }

        [Fact]
        public void TheLicencePageShowsTheTrialAndTheServersRefusal()
        {
            string page = Host.Get(Manager + "License", "admin");
            Assert.Contains("Trial", page);
            // Posting lbActive asks the licence server to activate the module.
            string refused = Host.Post(Manager + "License", "admin", new Dictionary<string, string> { { "__EVENTTARGET", "License$lbActive" }, { "__EVENTARGUMENT", "" } });
            // If the post answers with a redirect, the refusal message is read from the page it
            // leads back to.
            if (refused.StartsWith("Location: ")) refused = Host.Get(Manager + "License", "admin");
            Assert.Contains("The licence server refused", refused);
        }
    }
}
