/*
 * Builds friendly URLs that point to a photo-album category or album page. Each method reads the
 * item's ID and stored friendly key, and falls back to a slug of the name or title when that key
 * is empty. It then assembles a DotNetNuke default.aspx query for the configured tab and passes it
 * to Globals.FriendlyUrl, with the key plus '.aspx' as the page name. The overloads differ only in
 * whether the tab, portal settings and parameter name come from a BasePage or a basePortalModule.
 * Category links use a fixed CategoryID parameter, and album links use the configured SEO
 * parameter name.
 */
using System.Web;
using DotNetNuke.Common;
using DotNetNuke.Entities.Portals;

namespace NorteNor.Modules.PhotoAlbums
{
    public class CommonFriendlyUrls
    {
        /// <summary>
        /// create categorys friendlyurl style
        /// </summary>
        /// <param name="DataItem"></param>
        /// <param name="bPage"></param>
        /// <returns></returns>
        public static string CategoryFriendlyUrl(NorteNor_PhotoAlbums_Categorys DataItem, BasePage bPage)
        {
            string CommonUrl = string.Empty;
            // The leading ampersand lets this pair follow the tabid pair directly; a category with
            // ID 7 yields '&CategoryID=7'.
            string QueryString = string.Format("&{0}={1}", "CategoryID", DataItem.ID);
            string FriendlyUrlKey = DataItem.FriendlyUrl;
            // A null or empty stored key falls back to a slug of the category name, so a link
            // still gets a readable page name when none was saved.
            if (string.IsNullOrEmpty(FriendlyUrlKey))
            {
                FriendlyUrlKey = Common.CreateFriendlySlugTitle(DataItem.Name);
            }
            // A language pair is added only when portal settings exist and the current culture
            // differs from the portal default. For example, tab 56 with culture fr-FR and default
            // en-US gives '~/default.aspx?tabid=56&language=fr-FR&CategoryID=7', while culture
            // en-US gives the same path without the language pair.
            if (bPage.PortalSettings != null && bPage.PortalSettings.DefaultLanguage != Common.GetCurrentCulture())
                CommonUrl = "~/default.aspx?tabid=" + bPage.Settings_TabID + "&language=" + Common.GetCurrentCulture() + QueryString;
            else
                CommonUrl = "~/default.aspx?tabid=" + bPage.Settings_TabID + QueryString;
            // DotNetNuke receives the tab info, the raw path and a page name such as 'summer.aspx'
            // for key 'summer', and produces the final link from them.
            return DotNetNuke.Common.Globals.FriendlyUrl(bPage.Settings_TabInfo, CommonUrl, string.Format("{0}.aspx", FriendlyUrlKey));
        }
        /// <summary>
        /// Repeats the steps of the BasePage overload, but reads the tab ID, tab info and portal
        /// settings from a module control.
        /// </summary>
        public static string CategoryFriendlyUrl(NorteNor_PhotoAlbums_Categorys DataItem, basePortalModule pmb)
        {
            string CommonUrl = string.Empty;
            string QueryString = string.Format("&{0}={1}", "CategoryID", DataItem.ID);
            string FriendlyUrlKey = DataItem.FriendlyUrl;
            if (string.IsNullOrEmpty(FriendlyUrlKey))
            {
                FriendlyUrlKey = Common.CreateFriendlySlugTitle(DataItem.Name);
            }
            if (pmb.PortalSettings != null && pmb.PortalSettings.DefaultLanguage != Common.GetCurrentCulture())
                CommonUrl = "~/default.aspx?tabid=" + pmb.Settings_TabID + "&language=" + Common.GetCurrentCulture() + QueryString;
            else
                CommonUrl = "~/default.aspx?tabid=" + pmb.Settings_TabID + QueryString;
            return DotNetNuke.Common.Globals.FriendlyUrl(pmb.Settings_TabInfo, CommonUrl, string.Format("{0}.aspx", FriendlyUrlKey));
        }
        /// <summary>
        /// create article friendlyurl
        /// </summary>
        /// <param name="DataItem"></param>
        /// <param name="pmb"></param>
        /// <returns></returns>
        public static string ArticleFriendlyUrl(NorteNor_PhotoAlbums_Album DataItem, basePortalModule pmb)
        {
            string CommonUrl = string.Empty;
            // The query key comes from the module's SEO setting instead of a fixed name; album ID
            // 12 with the setting 'AlbumID' gives '&AlbumID=12'.
            string QueryString = string.Format("&{0}={1}", pmb.Settings_Seo_UrlParameterName, DataItem.ID);
            string FriendlyUrlKey = DataItem.FriendlyUrl;
            // When no friendly key is stored, albums fall back to a slug of their title rather
            // than a name.
            if (string.IsNullOrEmpty(FriendlyUrlKey))
            {
                FriendlyUrlKey = Common.CreateFriendlySlugTitle(DataItem.Title);
            }
            if (pmb.PortalSettings != null && pmb.PortalSettings.DefaultLanguage != Common.GetCurrentCulture())
                CommonUrl = "~/default.aspx?tabid=" + pmb.Settings_TabID + "&language=" + Common.GetCurrentCulture() + QueryString;
            else
                CommonUrl = "~/default.aspx?tabid=" + pmb.Settings_TabID + QueryString;
            return DotNetNuke.Common.Globals.FriendlyUrl(pmb.Settings_TabInfo, CommonUrl, string.Format("{0}.aspx", FriendlyUrlKey));
        }

        /// <summary>
        /// Builds the same album URL as the module overload, but from a BasePage's settings.
        /// </summary>
        public static string ArticleFriendlyUrl(NorteNor_PhotoAlbums_Album DataItem, BasePage bPage)
        {
            string CommonUrl = string.Empty;
            string QueryString = string.Format("&{0}={1}", bPage.Settings_Seo_UrlParameterName, DataItem.ID);
            string FriendlyUrlKey = DataItem.FriendlyUrl;
            if (string.IsNullOrEmpty(FriendlyUrlKey))
            {
                FriendlyUrlKey = Common.CreateFriendlySlugTitle(DataItem.Title);
            }
            if (bPage.PortalSettings != null && bPage.PortalSettings.DefaultLanguage != Common.GetCurrentCulture())
                CommonUrl = "~/default.aspx?tabid=" + bPage.Settings_TabID + "&language=" + Common.GetCurrentCulture() + QueryString;
            else
                CommonUrl = "~/default.aspx?tabid=" + bPage.Settings_TabID + QueryString;
            return DotNetNuke.Common.Globals.FriendlyUrl(bPage.Settings_TabInfo, CommonUrl, string.Format("{0}.aspx", FriendlyUrlKey));
        }

    }
}
