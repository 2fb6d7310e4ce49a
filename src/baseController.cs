/*
 * Connects the module's photo albums to the portal's search indexing and to module import and
 * export. GetSearchItems queries the module's published albums and turns each one into a search
 * item. ExportModule serializes all of the module's albums together with the module settings into
 * XML, using a template file from the module folder. ImportModule reads that XML back: it inserts
 * each album and then attaches its photos, categories and tags, and finally writes the settings.
 * baseControllerDashBoard runs the same export and import for settings only.
 */
using System;

using DotNetNuke;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Search;
using System.Collections.Generic;
using DotNetNuke.Entities.Users;
using NorteNor;

namespace NorteNor.Modules.PhotoAlbums
{
    public class baseController : DotNetNuke.Entities.Modules.ISearchable, DotNetNuke.Entities.Modules.IPortable
    {

        #region ISearchable Members

        /// <summary>
        /// Only albums with this ModuleId and a Published status are indexed. Each item is keyed by
        /// the album ID and carries "ID=" plus that ID as its link parameter. With no matching
        /// albums the collection comes back empty.
        /// </summary>
        public SearchItemInfoCollection GetSearchItems(ModuleInfo ModInfo)
        {
            SearchItemInfoCollection SearchItemCollection = new SearchItemInfoCollection();
            QueryParam param = new QueryParam();
            int total = 0;
            param.Where.Add(new SearchParam("ModuleId", ModInfo.ModuleID, SearchType.Equal));
            param.Where.Add(new SearchParam("Status", (int)ArticleStatus.Published, SearchType.Equal));
            List<NorteNor_PhotoAlbums_Album> list = NorteNor_PhotoAlbums_Album.FindAll(param, out total);
            if (list != null && list.Count > 0)
            {
                foreach (NorteNor_PhotoAlbums_Album my in list)
                {
                    // Content is HTML-decoded before Common.LostHTML runs, so encoded markup
                    // reaches it as markup. The description is this text passed through
                    // WebHelper.leftx with 1024, while the full text goes in as the item content.
                    string Description = WebHelper.leftx(Common.LostHTML(System.Web.HttpUtility.HtmlDecode(my.ContentText)), 1024);
                    SearchItemInfo SearchItem = new SearchItemInfo(my.Title, Description, my.CreateUser, my.PublishTime, ModInfo.ModuleID, my.ID.ToString(), Common.LostHTML(System.Web.HttpUtility.HtmlDecode(my.ContentText)), "ID=" + my.ID.ToString());
                    SearchItemCollection.Add(SearchItem);
                }
            }

            return SearchItemCollection;
        }

        #endregion

        #region IPortable Members

        /// <summary>
        /// Returns an empty string when the module has no albums, so in that case the settings are
        /// not exported either.
        /// </summary>
        public string ExportModule(int ModuleID)
        {
            string ret = string.Empty;
            ImportExportHelper o = new ImportExportHelper();
            o.ModuleID = ModuleID;

            QueryParam param = new QueryParam();
            param.OrderType = (int)EnumOrderType.Asc;

            int total = 0;
            param.Where.Add(new SearchParam("ModuleId", ModuleID, SearchType.Equal));

            List<NorteNor_PhotoAlbums_Album> list = NorteNor_PhotoAlbums_Album.FindAll(param, out total);
            if (list != null && list.Count > 0)
            {

                List<AlbumEntity> entities = new List<AlbumEntity>();

                foreach (NorteNor_PhotoAlbums_Album my in list)
                {
                    entities.Add(o.EntityToXml(my));
                }
                List<GallerySettingsEntity> mc = new List<GallerySettingsEntity>();
                // Each setting key is added once, with its value converted to a string, so the XML
                // holds one entry per name.
                foreach(string key in o.PhotoAlbums_Settings.Keys)
                {
                    if (!mc.Exists(r1 => r1.SettingName == key))
                    {
                        mc.Add(new GallerySettingsEntity(key, Convert.ToString(o.PhotoAlbums_Settings[key])));
                    }
                }

                // The Entity.xml template is resolved to a physical path through
                // HttpContext.Current, so export only works inside a web request.
                XmlFormat xfmt = new XmlFormat(System.Web.HttpContext.Current.Server.MapPath(string.Format("{0}Resource/xml/Entity.xml", o.ModulePath)));
                ret = xfmt.ToXml<AlbumEntity>(entities, mc, null);
            }
            return ret;
        }

        public void ImportModule(int ModuleID, string Content, string Version, int UserId)
        {
            ImportExportHelper o = new ImportExportHelper();
            o.ModuleID = ModuleID;
            o.UserId = UserId;
            // Null or empty content imports nothing; LoadXml below throws on malformed XML before
            // any album is inserted.
            if (string.IsNullOrEmpty(Content)){
                return;
            }
            XmlFormat xfmt = new XmlFormat();
            xfmt.XmlDoc.LoadXml(Content);
            List<AlbumEntity> al = xfmt.ToList<AlbumEntity>();
            List<GallerySettingsEntity> mc = xfmt.ToList<GallerySettingsEntity>();
            int _total = 0;
            foreach (AlbumEntity my in al)
            {
                NorteNor_PhotoAlbums_Album album = o.XmlToEntity(my);
                
                // Photos, categories and tags are imported only when Insert returns a positive
                // value, because they are attached to the album just inserted.
                int rel = album.Insert();
                if (rel > 0)
                {
                    _total += 1;

                    if (album.Photos != null && album.Photos.Count > 0)
                    {
                        o.ImportPicture(album, album.Photos);
                    }

                    if (!string.IsNullOrEmpty(my.Categories))
                    {
                        o.ImportCategories(album, my.Categories);
                    }

                    if (!string.IsNullOrEmpty(my.Tags))
                    {
                        // Tags are updated by module and portal rather than linked to this
                        // particular album.
                        NorteNor_PhotoAlbums_Tags.Update(my.Tags, o.ModuleID, o.portalInfo.PortalID);
                    }
                }
            }

            // Settings are applied after all albums, and they are applied even when the XML
            // contains no albums.
            foreach (GallerySettingsEntity entity in mc)
            {
                o.UpdateModuleSetting(entity.SettingName, entity.SettingValue);
            }

        }

        #endregion
    }

    /// <summary>
    /// Settings-only variant: the export holds no albums, and album entries in imported content are
    /// ignored.
    /// </summary>
    public class baseControllerDashBoard : DotNetNuke.Entities.Modules.IPortable
    {
        public string ExportModule(int ModuleID)
        {
            string ret = string.Empty;
            ImportExportHelper o = new ImportExportHelper();
            o.ModuleID = ModuleID;

            List<AlbumEntity> entities = new List<AlbumEntity>();
            List<GallerySettingsEntity> mc = new List<GallerySettingsEntity>();
            foreach (string key in o.PhotoAlbums_Settings.Keys)
            {
                if (!mc.Exists(r1 => r1.SettingName == key))
                {
                    // Blank keys and blank values are skipped, so an empty setting is not exported
                    // and will not be written on import.
                    if(string.IsNullOrEmpty(key)||string.IsNullOrEmpty(Convert.ToString(o.PhotoAlbums_Settings[key])))
                    {
                        continue;
                    }
                    mc.Add(new GallerySettingsEntity(key, Convert.ToString(o.PhotoAlbums_Settings[key])));
                }
            }

            XmlFormat xfmt = new XmlFormat(System.Web.HttpContext.Current.Server.MapPath(string.Format("{0}Resource/xml/Entity.xml", o.ModulePath)));
            // The album list is left empty so the same template and format as the album export can
            // be reused.
            ret = xfmt.ToXml<AlbumEntity>(entities, mc, null);
            return ret;
        }

        public void ImportModule(int ModuleID, string Content, string Version, int UserId)
        {
            ImportExportHelper o = new ImportExportHelper();
            o.ModuleID = ModuleID;
            o.UserId = UserId;
            if (string.IsNullOrEmpty(Content))
            {
                return;
            }
            XmlFormat xfmt = new XmlFormat();
            xfmt.XmlDoc.LoadXml(Content);
            List<GallerySettingsEntity> mc = xfmt.ToList<GallerySettingsEntity>();

            foreach (GallerySettingsEntity entity in mc)
            {
                o.UpdateModuleSetting(entity.SettingName, entity.SettingValue);
            }

        }
    }
}
