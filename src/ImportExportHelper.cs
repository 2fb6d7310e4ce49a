/*
 * Builds an XML export of one module's photo albums and imports that XML back into a module.
 * Export reads the albums, their photos, categories and settings, and renders them through the
 * Resource/xml/Entity.xml template. Photos and the category path of each album are nested as
 * strings. Import parses the same three sections. It inserts each album, downloads its photos by
 * URL into the portal's home folder and links its categories, then merges category records and
 * writes the settings. Module, portal and settings data are loaded lazily and cached on the
 * instance, so ModuleID (and UserId, for imports) should be set before any other member is used.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Common;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Modules;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// One instance serves one module: every lookup, insert and setting write uses the ModuleID
    /// property, and cached portal and settings data are reused across calls.
    /// </summary>
    public class ImportExportHelper
    {
        /// <summary>
        /// URL-to-photo-ID pairs consulted by ImportPicture; a URL found here returns its stored ID
        /// instead of being downloaded again.
        /// </summary>
        private List<KeyValueEntity> ImportPictureList = new List<KeyValueEntity>();

        /// <summary>
        /// Starts as an empty object whose ModuleID is not positive, so the first read of
        /// ModuleInfo loads the real module; the other cached fields below work the same way.
        /// </summary>
        private ModuleInfo _moduleInfo = new ModuleInfo();

        private PortalInfo _portalInfo = new PortalInfo();

        private PortalSettings _PhotoAlbums_PortalSettings = new PortalSettings();

        private Hashtable _PhotoAlbums_Settings = new Hashtable();

        /// <summary>
        /// Effect and skin setting definitions read from XML files; an empty list counts as not
        /// loaded and is re-read on the next access.
        /// </summary>
        private List<SettingEntity> _Setting_EffectSettingDB = new List<SettingEntity>();

        private List<SettingEntity> _Setting_SkinSettingDB = new List<SettingEntity>();

        /// <summary>
        /// 模块ID
        /// </summary>
        public int ModuleID { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// 模块信息[只读]
        /// </summary>
        public ModuleInfo ModuleInfo
        {
            get
            {
                // Loads only when nothing valid is cached and ModuleID is positive; otherwise the
                // empty placeholder is returned, with a ModuleID that is not positive.
                if ( (_moduleInfo == null || _moduleInfo.ModuleID <= 0) && ModuleID > 0)
                {
                    ModuleController controller = new ModuleController();
                    _moduleInfo = controller.GetModule(ModuleID);
                }
                return _moduleInfo;
            }
        }

        /// <summary>
        /// 站点信息[只读]
        /// </summary>
        public PortalInfo portalInfo
        {
            get
            {
                // Depends on ModuleInfo for the portal ID, so with ModuleID unset the placeholder
                // portal is returned.
                if ((_portalInfo == null || _portalInfo.PortalID <= 0) && ModuleID > 0)
                {
                    PortalController controller = new PortalController();
                    _portalInfo = controller.GetPortal(ModuleInfo.PortalID);
                }
                return _portalInfo;
            }
        }


        #region 相册扩展支持函数,相关的函数

        /// <summary>
        /// 相册专用站点设置（只读）
        /// </summary>
        public PortalSettings PhotoAlbums_PortalSettings
        {
            get
            {
                // Built from the portal found through portalInfo; with no module set, this uses
                // that placeholder's PortalID.
                if (_PhotoAlbums_PortalSettings == null || _PhotoAlbums_PortalSettings.PortalId <= 0)
                {
                    _PhotoAlbums_PortalSettings = new PortalSettings( portalInfo.PortalID);

                    PortalAliasController controller = new PortalAliasController();
                    ArrayList aliases = controller.GetPortalAliasArrayByPortalID(portalInfo.PortalID);
                    // The first alias is used when the portal has any; otherwise a blank alias
                    // carrying only the portal ID is attached, so PortalAlias is not left null.
                    if (aliases != null && aliases.Count > 0)
                    {
                        _PhotoAlbums_PortalSettings.PortalAlias = (PortalAliasInfo)aliases[0];
                    }
                    else
                    {
                        _PhotoAlbums_PortalSettings.PortalAlias = new PortalAliasInfo();
                        _PhotoAlbums_PortalSettings.PortalAlias.PortalID = portalInfo.PortalID;
                    }
                    
                }
                return _PhotoAlbums_PortalSettings;
            }
        }

        /// <summary>
        /// 相册专用模块设置（只读）
        /// </summary>
        public Hashtable PhotoAlbums_Settings
        {
            get
            {
                // Re-fetched whenever the table is empty, so a module with no stored settings
                // queries on every access.
                if (_PhotoAlbums_Settings == null || _PhotoAlbums_Settings.Count <= 0)
                {
                    _PhotoAlbums_Settings = PortalSettings.GetModuleSettings(ModuleID);
                }
                return _PhotoAlbums_Settings;
            }
        }

        /// <summary>
        /// "NorteNor_PhotoAlbums" 模块 的前台相对路径
        /// </summary>
        public string ModulePath
        {
            get
            {
                return @"~/DesktopModules/NorteNor_PhotoAlbums/";
            }
        }

        public List<SettingEntity> Setting_EffectSettingDB
        {
            get
            {
                if (_Setting_EffectSettingDB == null || _Setting_EffectSettingDB.Count <= 0)
                {
                    // Resolves through HttpContext.Current, so this needs a live web request; when
                    // the file is missing, the list stays empty.
                    string SettingFilePath = HttpContext.Current.Server.MapPath(String.Format(@"{0}SkinEffects/{1}/EffectSetting.xml", ModulePath, Settings_EffectName));
                    if (File.Exists(SettingFilePath))
                    {
                        XmlFormat xml = new XmlFormat(SettingFilePath);
                        _Setting_EffectSettingDB = xml.ToList<SettingEntity>();
                    }
                }

                return _Setting_EffectSettingDB;
            }
        }

        public string Settings_EffectName
        {
            get
            {
                // Falls back to Effect_01_ImagesLoaded when the module has no effect name stored.
                return PhotoAlbums_Settings["PhotoAlbums_SkinEffectName"] != null ? Convert.ToString(PhotoAlbums_Settings["PhotoAlbums_SkinEffectName"]) : "Effect_01_ImagesLoaded";
            }
        }

        public List<SettingEntity> Setting_SkinSettingDB
        {
            get
            {
                if (_Setting_SkinSettingDB == null || _Setting_SkinSettingDB.Count <= 0)
                {
                    // Same pattern as the effect definitions, under Skins/{skin}/SkinSetting.xml,
                    // and it also needs a web request.
                    string SettingFilePath = HttpContext.Current.Server.MapPath( String.Format(@"{0}Skins/{1}/SkinSetting.xml",ModulePath,Settings_SkinName));
                    if (File.Exists(SettingFilePath))
                    {
                        XmlFormat xml = new XmlFormat(SettingFilePath);
                        _Setting_SkinSettingDB = xml.ToList<SettingEntity>();
                    }
                }

                return _Setting_SkinSettingDB;
            }
        }

        public string Settings_SkinName
        {
            get
            {
                return PhotoAlbums_Settings["PhotoAlbums_SkinName"] != null ? Convert.ToString(PhotoAlbums_Settings["PhotoAlbums_SkinName"]) : "Skin_01_AnythingSlider";
            }
        }
               



        #endregion


        #region 导入导出相册相关

        /// <summary>
        /// 导出相册
        /// </summary>
        public string Export()
        {
            // Stays empty, and is returned as such, when the module has no albums.
            string res = string.Empty;
            QueryParam qp = new QueryParam();
            qp.OrderType = (int)EnumOrderType.Asc;
            int recordCount = 0;
            // Selects only this module's albums, in ascending order.
            qp.Where.Add(new SearchParam("ModuleId", ModuleID, SearchType.Equal));
            List<NorteNor_PhotoAlbums_Album> AlbumList = NorteNor_PhotoAlbums_Album.FindAll(qp, out recordCount);

            if (AlbumList != null && AlbumList.Count > 0)
            {
                List<AlbumEntity> GalleryEntityList = new List<AlbumEntity>();
                List<GallerySettingsEntity> GallerySettingsList = new List<GallerySettingsEntity>();
                List<AlbumGroupEntity> CategoriesList = new List<AlbumGroupEntity>();

                #region 获取模块和皮肤设置参数〈名称和值〉

                // Each definition from the effect's XML is exported under its prefixed key, with
                // the stored value or, if none is stored, the definition's default.
                List<SettingEntity> EffectSettings = Setting_EffectSettingDB;
                if (EffectSettings != null && EffectSettings.Count > 0)
                {
                    foreach (SettingEntity setting in EffectSettings)
                    {
                        string value = ViewXmlSetting(this.Settings_EffectName, setting.Name, setting.DefaultValue).ToString();
                        // For example, effect Effect_01_ImagesLoaded and setting Speed give the
                        // key GalleryEffect_01_ImagesLoaded_Speed.
                        GallerySettingsList.Add(new GallerySettingsEntity(EffectSettingsFormat(Settings_EffectName, setting.Name), value));
                    }
                }

                List<SettingEntity> SkinSettings = Setting_SkinSettingDB;
                if (SkinSettings != null && SkinSettings.Count > 0)
                {
                    foreach (SettingEntity setting in SkinSettings)
                    {
                        string value = ViewXmlSetting(this.Settings_SkinName, setting.Name, setting.DefaultValue).ToString();
                        GallerySettingsList.Add(new GallerySettingsEntity(EffectSettingsFormat(Settings_SkinName, setting.Name), value));
                    }
                }


                // Then the module's remaining settings are appended as plain strings, after the
                // effect and skin entries.
                foreach (string key in PhotoAlbums_Settings.Keys)
                {

                    // Keys already added are skipped, and so is any key starting with Gallery.
                    // That prefix marks effect or skin settings, so values belonging to an effect
                    // or skin other than the current one are left out.
                    if (GallerySettingsList.Exists(r1 => r1.SettingName == key)
                        || key.IndexOf("Gallery") == 0)
                    {
                        continue;
                    }

                    GallerySettingsList.Add(new GallerySettingsEntity(key, Convert.ToString(PhotoAlbums_Settings[key])));
                }
                #endregion

                // Each album carries its category path string and its encoded photo list; see
                // EntityToXml.
                foreach (NorteNor_PhotoAlbums_Album AlbumItem in AlbumList)
                {
                    GalleryEntityList.Add(EntityToXml(AlbumItem));
                }


                // All of the module's categories are exported separately, so their descriptions
                // and sort orders travel along with the album paths.
                List<NorteNor_PhotoAlbums_Categorys> CategoriesListDB = NorteNor_PhotoAlbums_Categorys.FindAllByModuleID(ModuleID);
                foreach (NorteNor_PhotoAlbums_Categorys CategoriesItem in CategoriesListDB)
                {
                    CategoriesList.Add(new AlbumGroupEntity(CategoriesItem));
                }

                // The same template file drives both the export layout and ViewPictures.
                XmlFormat xml = new XmlFormat(HttpContext.Current.Server.MapPath(String.Format(@"{0}Resource/xml/Entity.xml",ModulePath)));
                res = xml.ToXml<AlbumEntity>(GalleryEntityList, GallerySettingsList, CategoriesList);
            }

            return res;

        }

        /// <summary>
        /// 导入相册
        /// </summary>
        /// <param name="hpfile">Context.Request.Files[0]</param>
        public int Import(HttpPostedFile hpfile)
        {            
            // Hands the uploaded file's stream to the stream overload.
            return Import(hpfile.InputStream);
        }

        /// <summary>
        /// 导入相册
        /// </summary>
        /// <param name="XmlContent">XML内容</param>
        public int Import(string XmlContent)
        {
            int res = 0;

            if (!String.IsNullOrEmpty(XmlContent))
            {
                // The text is encoded as UTF-8 bytes; a null or empty string imports nothing and
                // returns 0.
                res = Import(new MemoryStream(Encoding.UTF8.GetBytes(XmlContent)));
            }
            return res;
        }

        /// <summary>
        /// 导入相册数据
        /// </summary>
        public int Import(Stream XmlContent)
        {
            int res = 0;
            // Returns 0 for a null or zero-length stream. The result counts albums inserted, not
            // photos.
            if (XmlContent != null && XmlContent.Length > 0)
            {
                XmlFormat xml = new XmlFormat();
                xml.XmlDoc.Load(XmlContent);

                // All three lists are read from the same loaded document, which is laid out like
                // the export.
                List<AlbumEntity> GalleryModelList = xml.ToList<AlbumEntity>();
                List<GallerySettingsEntity> GallerySettingsList = xml.ToList<GallerySettingsEntity>();
                List<AlbumGroupEntity> AlbumGroupList = xml.ToList<AlbumGroupEntity>();

                foreach (AlbumEntity GalleryModel in GalleryModelList)
                {
                    // Converting also parses the album's nested photo XML into unsaved photo
                    // entities, and stamps the album with this module, portal and user.
                    NorteNor_PhotoAlbums_Album AlbumItem = XmlToEntity(GalleryModel);
                    
                    // The return value of Insert is stored as the album's ID. Photos and category
                    // links are added only when it is positive, because both need the album ID.
                    AlbumItem.ID = AlbumItem.Insert();
                    if (AlbumItem.ID > 0)
                    {
                        res++;
                        // Downloads and saves each photo. The first photo saved becomes the album
                        // cover, because the new album has no AdditionalPicture set.
                        ImportPicture(AlbumItem, AlbumItem.Photos);                        
                        NorteNor_PhotoAlbums_Category_Relationships.InsertItem(AlbumItem, GalleryModel.Categories);
                    }

                }

                // Runs after all albums are added, matching categories in this module by name
                // only.
                foreach (AlbumGroupEntity GalleryCategoriesEntity in AlbumGroupList)
                {
                    QueryParam qp = new QueryParam();
                    qp.Where.Add(new SearchParam("ModuleId", ModuleID, SearchType.Equal));
                    qp.Where.Add(new SearchParam("Name", GalleryCategoriesEntity.Name, SearchType.Equal));
                    
                    // the albums' paths made the categories of their tree; this adds the others and their texts
                    NorteNor_PhotoAlbums_Categorys GalleryCategoriesItem = NorteNor_PhotoAlbums_Categorys.Find(qp) ?? new NorteNor_PhotoAlbums_Categorys();
                    // An existing category is overwritten only when it has no description text, so
                    // descriptions already present survive a re-import.
                    if (GalleryCategoriesItem.ID <= 0 || String.IsNullOrEmpty(GalleryCategoriesItem.ContentText))
                    {
                        GalleryCategoriesItem.Name = GalleryCategoriesEntity.Name;
                        GalleryCategoriesItem.ContentText = GalleryCategoriesEntity.Description;                   
                        // Counts and sort orders are converted with Convert.ToInt32.
                        GalleryCategoriesItem.ArticleCount = Convert.ToInt32(GalleryCategoriesEntity.QuoteCount);
                        GalleryCategoriesItem.Sort = Convert.ToInt32(GalleryCategoriesEntity.Sort);
                        GalleryCategoriesItem.ModuleId = ModuleID;
                        GalleryCategoriesItem.PortalId = PhotoAlbums_PortalSettings.PortalId;
                        if (GalleryCategoriesItem.ID > 0) GalleryCategoriesItem.Update(); else GalleryCategoriesItem.Insert();
                    }
                }

                // These four settings are dropped before the write, so the target module keeps its
                // own values for them.
                GallerySettingsList.RemoveAll(r => r.SettingName == "DNNGalleryPro_CopyOfOtherModule");
                GallerySettingsList.RemoveAll(r => r.SettingName == "DNNGalleryPro_CopyOfPortal");
                GallerySettingsList.RemoveAll(r => r.SettingName == "DNNGalleryPro_TabID");
                GallerySettingsList.RemoveAll(r => r.SettingName == "DNNGalleryPro_ModuleID");
                foreach (GallerySettingsEntity setting in GallerySettingsList)
                {
                    // Settings with an empty name or value are skipped by UpdateModuleSetting, so
                    // an import cannot clear a setting.
                    UpdateModuleSetting(ModuleID, setting.SettingName, setting.SettingValue);                    
                }
            }

            return res;
        }

        #endregion

        #region 相片处理相关

        /// <summary>
        /// 相册数据库实体类 转 XML实体类
        /// </summary>
        /// <param name="AlbumItem"></param>
        public AlbumEntity EntityToXml(NorteNor_PhotoAlbums_Album AlbumItem)
        {
            // Copies the album fields one by one. Categories and photos are flattened into strings
            // so that they fit in one XML element each.
            AlbumEntity res = new AlbumEntity();

            res.AlbumSize=AlbumItem.AlbumSize;
            res.Answer = AlbumItem.Answer;
            res.CommentCount = AlbumItem.CommentCount;
            res.ContentText = AlbumItem.ContentText;
            res.CreateTime = AlbumItem.CreateTime;
            res.Extension1 = AlbumItem.Extension1;
            res.Extension2 = AlbumItem.Extension2;
            res.Extension3 = AlbumItem.Extension3;
            res.Extension4 = AlbumItem.Extension4;
            res.Options = AlbumItem.Options;
            res.Location = AlbumItem.Location;
            res.Location_X= AlbumItem.Location_X;
            res.Location_Y=AlbumItem.Location_Y ;
            res.LocationStatus=AlbumItem.LocationStatus ;
            res.Password = AlbumItem.Password;
            res.PhotoCount = AlbumItem.PhotoCount;
            res.PublishTime = AlbumItem.PublishTime;
            res.Question = AlbumItem.Question;
            res.SearchDescription = AlbumItem.SearchDescription;
            res.SearchKeywords = AlbumItem.SearchKeywords;
            res.SearchTitle = AlbumItem.SearchTitle;
            res.Sort = AlbumItem.Sort;
            res.Status = AlbumItem.Status;
            res.Summary = AlbumItem.Summary;
            res.Tags = AlbumItem.Tags;
            res.Title = AlbumItem.Title;
            res.ViewCount=AlbumItem.ViewCount ;
            res.ViewStatus=AlbumItem.ViewStatus ;

            // Categories become a path string such as A,/B;/C (see ViewCategories), and photos
            // become an encoded XML fragment (see ViewPictures).
            res.Categories = ViewCategories(AlbumItem);
            res.Photos = ViewPictures(AlbumItem, NorteNor_PhotoAlbums_Photo.GetPhotosByAlbum(AlbumItem));

            return res;
        }

        /// <summary>
        /// 相片数据库实体类 转 XML实体类
        /// </summary>
        /// <param name="PhotoItem"></param>
        public PhotoEntity EntityToXml(NorteNor_PhotoAlbums_Photo PhotoItem)
        {
            // Copies the photo fields, then ViewPicture fills FileUrl with an absolute address,
            // which the import side downloads from.
            PhotoEntity res = new PhotoEntity();

            res.ContentText = PhotoItem.ContentText;
            res.CreateTime = PhotoItem.CreateTime;
            res.Exif = PhotoItem.Exif;
            res.Extension1 = PhotoItem.Extension1;
            res.Extension2 = PhotoItem.Extension2;
            res.Extension3 = PhotoItem.Extension3;
            res.Extension4 = PhotoItem.Extension4;
            res.FileMeta = PhotoItem.FileMeta;
            res.FileName = PhotoItem.FileName;
            res.FileSize = PhotoItem.FileSize;
            res.FileSuffix = PhotoItem.FileSuffix;
            res.ImageHeight = PhotoItem.ImageHeight;
            res.ImageWidth = PhotoItem.ImageWidth;
            res.Location = PhotoItem.Location;
            res.Location_X = PhotoItem.Location_X;
            res.Location_Y = PhotoItem.Location_Y;
            res.LocationStatus = PhotoItem.LocationStatus;
            res.Name = PhotoItem.Name;
            res.Sort = PhotoItem.Sort;
            res.Status = PhotoItem.Status;
            res.Tags = PhotoItem.Tags;
            res.ViewStatus = PhotoItem.ViewStatus;
           
            res=ViewPicture(PhotoItem, res);

            return res;
        }

        public NorteNor_PhotoAlbums_Album XmlToEntity(AlbumEntity AlbumXml)
        {
            // Copies album fields back from XML. AdditionalPicture is not copied, so the cover is
            // reassigned as photos are imported.
            NorteNor_PhotoAlbums_Album res = new NorteNor_PhotoAlbums_Album();

            res.AlbumSize = AlbumXml.AlbumSize;
            res.Answer = AlbumXml.Answer;
            res.CommentCount = AlbumXml.CommentCount;
            res.ContentText = AlbumXml.ContentText;
            res.CreateTime = AlbumXml.CreateTime;
            res.Extension1 = AlbumXml.Extension1;
            res.Extension2 = AlbumXml.Extension2;
            res.Extension3 = AlbumXml.Extension3;
            res.Extension4 = AlbumXml.Extension4;
            res.Options = AlbumXml.Options;

            res.Location = AlbumXml.Location;
            res.Location_X = AlbumXml.Location_X;
            res.Location_Y = AlbumXml.Location_Y;
            res.LocationStatus = AlbumXml.LocationStatus;         
            res.PhotoCount = AlbumXml.PhotoCount;
            res.PublishTime = AlbumXml.PublishTime;
            res.Question = AlbumXml.Question;
            res.SearchDescription = AlbumXml.SearchDescription;
            res.SearchKeywords = AlbumXml.SearchKeywords;
            res.SearchTitle = AlbumXml.SearchTitle;
            res.Sort = AlbumXml.Sort;
            res.Status = AlbumXml.Status;
            res.Summary = AlbumXml.Summary;
            res.Tags = AlbumXml.Tags;
            res.Title = AlbumXml.Title;
            res.ViewCount = AlbumXml.ViewCount;
            res.ViewStatus = AlbumXml.ViewStatus;
            // Only converts the nested photo XML into entities; nothing is saved or downloaded
            // until ImportPicture runs.
            res.Photos = ImportPictures(AlbumXml.Photos);


            // Ownership and audit fields come from this helper, not the XML, so imported albums
            // belong to the current module, portal and user.
            res.CreateUser = UserId;
            res.ModuleId=ModuleID;
            res.PortalId = portalInfo.PortalID;
            res.LastIP = WebHelper.UserHost;
            res.LastTime = DateTime.Now;
            res.LastUser = UserId;


            return res;
        }

        public NorteNor_PhotoAlbums_Photo XmlToEntity(PhotoEntity PhotoXml)
        {
            // Mirrors the album conversion: fields copied from XML, with module, portal, user, IP
            // and time taken from the current context.
            NorteNor_PhotoAlbums_Photo res = new NorteNor_PhotoAlbums_Photo();

            res.ContentText = PhotoXml.ContentText;
            res.CreateTime = PhotoXml.CreateTime;
            res.Exif = PhotoXml.Exif;
            res.Extension1 = PhotoXml.Extension1;
            res.Extension2 = PhotoXml.Extension2;
            res.Extension3 = PhotoXml.Extension3;
            res.Extension4 = PhotoXml.Extension4;
            res.FileMeta = PhotoXml.FileMeta;
            res.FileName = PhotoXml.FileName;
            res.FileSize = PhotoXml.FileSize;
            res.FileSuffix = PhotoXml.FileSuffix;
            res.ImageHeight = PhotoXml.ImageHeight;
            res.ImageWidth = PhotoXml.ImageWidth;
            res.Location = PhotoXml.Location;
            res.Location_X = PhotoXml.Location_X;
            res.Location_Y = PhotoXml.Location_Y;
            res.LocationStatus = PhotoXml.LocationStatus;
            res.Name = PhotoXml.Name;
            res.Sort = PhotoXml.Sort;
            res.Status = PhotoXml.Status;
            res.Tags = PhotoXml.Tags;
            res.ViewStatus = PhotoXml.ViewStatus;
            res.Title=PhotoXml.Title;
            res.Description=PhotoXml.Description;
            // Keeps the source address; ImportPicture downloads from it, and the saved record
            // keeps it as read here.
            res.FileUrl = PhotoXml.FileUrl;

            res.LastIP = WebHelper.UserHost;
            res.LastTime = DateTime.Now;
            res.LastUser = UserId;
            res.CreateUser=UserId;
            res.PortalId = portalInfo.PortalID;
            res.ModuleId = ModuleID;


            return res;
        }

        /// <summary>
        /// 获得相片的URL地址
        /// </summary>
        /// <param name="DataItem"></param>
        public PhotoEntity ViewPicture(NorteNor_PhotoAlbums_Photo DataItem,PhotoEntity PhotoXml)
        {
            // Only saved photos (ID above 0) get a URL; otherwise PhotoXml is returned as passed
            // in.
            if (DataItem != null && DataItem.ID > 0)
            {
                PhotoXml.FileUrl = string.Format(@"{0}NorteNor_PhotoAlbums/{1}/{2}/{3}", PhotoAlbums_PortalSettings.HomeDirectory, DataItem.ModuleId, DataItem.AlbumID, DataItem.FileName);
                if (PhotoXml.FileUrl.ToLower().IndexOf(@"http://") < 0)
                {
                    PhotoXml.FileUrl = string.Format("http://{0}{1}", WebHelper.GetHomeUrl(), PhotoXml.FileUrl);
                }
            }

            return PhotoXml;
        }

        /// <summary>
        /// 获得相片的URL地址
        /// </summary>
        /// <param name="PhotoID"></param>
        public string ViewPicture(int PhotoID)
        {
            string res = string.Empty;
            if (PhotoID > 0)
            {
                // Returns an empty string for a non-positive ID or a photo that cannot be found;
                // otherwise the URL is built as in the overload above.
                NorteNor_PhotoAlbums_Photo DataItem = NorteNor_PhotoAlbums_Photo.FindByKeyForEdit(PhotoID);
                if (DataItem != null && DataItem.ID > 0)
                {
                    res = string.Format(@"{0}NorteNor_PhotoAlbums/{1}/{2}/{3}", PhotoAlbums_PortalSettings.HomeDirectory, DataItem.ModuleId, DataItem.AlbumID, DataItem.FileName);
                    if (res.ToLower().IndexOf(@"http://") < 0)
                    {
                        res = string.Format("http://{0}{1}", WebHelper.GetHomeUrl(), res);
                    }
                }
            }
            
            return res;
        }
  
        /// <summary>
        /// 导出全部相片URL
        /// </summary>
        /// <param name="AlbumItem"></param>
        /// <param name="PhotoList"></param>
        public string ViewPictures(NorteNor_PhotoAlbums_Album AlbumItem,List<NorteNor_PhotoAlbums_Photo> PhotoList)
        {
            string res = string.Empty;
            List<PhotoEntity> PhotoEntityList = new List<PhotoEntity>();

            // The cover photo goes first, so that on import it is saved first and becomes the
            // cover again.
            if (AlbumItem.AdditionalPicture > 0)
            {
                NorteNor_PhotoAlbums_Photo DataItem = NorteNor_PhotoAlbums_Photo.FindByKeyForEdit(AlbumItem.AdditionalPicture);
                PhotoEntityList.Add(EntityToXml(DataItem));
            }

            if (PhotoList != null && PhotoList.Count > 0)
            {                
                foreach (NorteNor_PhotoAlbums_Photo DataItem in PhotoList)
                {
                    PhotoEntityList.Add(EntityToXml(DataItem));
                }
            }
            
            if (PhotoEntityList != null && PhotoEntityList.Count > 0)
            {
                XmlFormat xml = new XmlFormat(HttpContext.Current.Server.MapPath(String.Format(@"{0}Resource/xml/Entity.xml", ModulePath)));
                // The fragment is XML-encoded so that it can sit as text inside the album's Photos
                // element; ImportPictures decodes it.
                res=Common.XmlEncode(xml.ToXml<PhotoEntity>(PhotoEntityList, null, null));
            }

            return res;
        }    

        /// <summary>
        /// 导入相片
        /// </summary>
        /// <param name="PictureUrl">源相片URL地址</param>
        /// <param name="AlbumItem"></param>
        /// <returns>目标相片ID</returns>
        public int ImportPicture(string PictureUrl,NorteNor_PhotoAlbums_Photo PhotoItem,NorteNor_PhotoAlbums_Album AlbumItem)
        {

            // Returns the new photo's ID, or 0 when the URL is empty, the target path leaves the
            // album folder, the scheme is not http or https, the download throws, or the insert
            // fails.
            int res = 0;
            if (!String.IsNullOrEmpty(PictureUrl))
            {
                // A URL already present in ImportPictureList returns its stored ID, and nothing is
                // downloaded.
                KeyValueEntity KvItem = ImportPictureList.Find(r1=>r1.Key==PictureUrl);

                if (KvItem != null && !String.IsNullOrEmpty(KvItem.Key))
                {
                    res = Convert.ToInt32(KvItem.Value);
                }
                else
                {                    
                    // AlbumID must be set first, because it is part of the target folder path.
                    PhotoItem.AlbumID = AlbumItem.ID;
                    string path = String.Format(@"{0}NorteNor_PhotoAlbums\{1}\{2}\{3}", PhotoAlbums_PortalSettings.HomeDirectoryMapPath, PhotoItem.ModuleId, PhotoItem.AlbumID, PhotoItem.FileName);
                    FileInfo fl = new FileInfo(path);
                    int i = 1;
                    //修改文件名,防止重名
                    while (fl.Exists) {
                        PhotoItem.FileName = String.Format("{0}_{1}.{2}", PhotoItem.Name, i, PhotoItem.FileSuffix);
                        path = String.Format(@"{0}NorteNor_PhotoAlbums\{1}\{2}\{3}", PhotoAlbums_PortalSettings.HomeDirectoryMapPath, PhotoItem.ModuleId, PhotoItem.AlbumID, PhotoItem.FileName);
                        fl = new FileInfo(path);
                        i++;
                    }

                    string folder = String.Format(@"{0}NorteNor_PhotoAlbums\{1}\{2}\", PhotoAlbums_PortalSettings.HomeDirectoryMapPath, PhotoItem.ModuleId, PhotoItem.AlbumID);
                    // The file name comes from the XML, so the resolved path is checked to be
                    // inside this album's folder before anything is written.
                    if (!IsPathInFolder(folder, path))
                    {
                        return res;
                    }

                    try
                    {
                        // an export writes http or https addresses; other schemes, such as file:, are not fetched
                        Uri url = new Uri(PhotoItem.FileUrl);
                        if (url.Scheme != Uri.UriSchemeHttp && url.Scheme != Uri.UriSchemeHttps)
                        {
                            return res;
                        }

                        // The module and album folders are created on first use.
                        if (!fl.Directory.Exists)
                        {
                            fl.Directory.Create();
                        }

                        //通过客户端连接Web服务器获得相片文件,直接写文件流到物理文件
                        WebClientX wc = new WebClientX();
                        // The file is written to disk before the database insert.
                        wc.DownloadFile(url, path);

                    }
                    catch (Exception)
                    {
                        // the photo was not fetched, so no record is added
                        return res;
                    }


                    // The record is added only after a successful download.
                    if (PhotoItem.Insert() > 0)
                    {
                        res = PhotoItem.ID;
                        // The first photo saved for an album with no cover becomes the cover, and
                        // the album is updated.
                        if (AlbumItem.AdditionalPicture <= 0)
                        {
                            AlbumItem.AdditionalPicture = PhotoItem.ID;
                            AlbumItem.Update();
                        }
                        else
                        {
                            // Any later photo is tied to the album through an album-photo link
                            // that carries its title, description and audit fields.
                            NorteNor_PhotoAlbums_AlbumPhoto rel = new NorteNor_PhotoAlbums_AlbumPhoto();
                            rel.AlbumID = AlbumItem.ID;
                            rel.PhotoID = PhotoItem.ID;
                            rel.Title = PhotoItem.Title;
                            rel.Description = PhotoItem.Description;
                            rel.LastIP = PhotoItem.LastIP;
                            rel.LastTime = PhotoItem.LastTime;
                            rel.LastUser = PhotoItem.LastUser;
                            rel.Insert();
                        }
                    }



                }
                
            }

            return res;
            
        }

        private static bool IsPathInFolder(string folder, string path)
        {
            try
            {
                // Both paths are normalised with Path.GetFullPath, and the root gets a trailing
                // separator so that a sibling folder whose name starts with the same text does not
                // match. Any exception, such as invalid characters, counts as outside.
                string root = Path.GetFullPath(folder);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                string full = Path.GetFullPath(path);
                // The path must be strictly longer than the root, which rules out the folder
                // itself. The prefix test ignores case, so a name with .. segments that resolves
                // above the album folder fails.
                return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 导入多张相片
        /// </summary>
        /// <param name="Photos"></param>
        /// <returns>返回相片信息集合</returns>
        public List<NorteNor_PhotoAlbums_Photo> ImportPictures(string Photos)
        {
            // Decodes the text that ViewPictures encoded and converts each photo entry; empty
            // input gives an empty list.
            List<NorteNor_PhotoAlbums_Photo> res = new List<NorteNor_PhotoAlbums_Photo>();
            
            if (!String.IsNullOrEmpty(Photos))
            {
                XmlFormat xml = new XmlFormat();
                xml.LoadXML(Common.XmlDecode(Photos));

                List<PhotoEntity> PhotoEntityList = xml.ToList<PhotoEntity>();
                if (PhotoEntityList != null && PhotoEntityList.Count > 0)
                {
                    foreach (PhotoEntity PhotoEntityItem in PhotoEntityList)
                    {
                        res.Add(XmlToEntity(PhotoEntityItem));
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// 导入相片
        /// </summary>
        /// <param name="AlbumItem"></param>
        /// <param name="PhotoList">转换好的数据实体集合</param>
        public int ImportPicture(NorteNor_PhotoAlbums_Album AlbumItem, List<NorteNor_PhotoAlbums_Photo> PhotoList)
        {
            int res = 0;

            // Needs an album that was already inserted; without one, 0 is returned and nothing is
            // imported.
            if (AlbumItem != null && AlbumItem.ID > 0)
            {
                foreach (NorteNor_PhotoAlbums_Photo PhotoItem in PhotoList)
                {
                    // Counts only photos that ImportPicture saved or found in its URL list.
                    if (ImportPicture(PhotoItem.FileUrl,PhotoItem, AlbumItem) > 0)
                    {
                        res++;
                    }
                                   
                }
            }

            return res;
        }

        #endregion

        #region 分类处理相关


        /// <summary>
        /// 根据专辑ID查分类集合文本值
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns>分号斜杆分隔一级关系;逗号斜杆分隔二级关系</returns>
        public string ViewCategories(NorteNor_PhotoAlbums_Album DataItem)
        {
            // Each linked category's path is prepended, so links to X and then Y give Y;/X.
            string res = string.Empty;   //返回值

            if(DataItem!=null && DataItem.ID>0)
            {
                List<NorteNor_PhotoAlbums_Category_Relationships> memList = NorteNor_PhotoAlbums_Category_Relationships.FindAllByAlbumID(DataItem.ID);
                foreach (NorteNor_PhotoAlbums_Category_Relationships memItem in memList)
                {
                    NorteNor_PhotoAlbums_Categorys Categoresitem = NorteNor_PhotoAlbums_Categorys.FindByID(memItem.CategoryID);
                    if (Categoresitem != null && Categoresitem.ID > 0)
                    {
                        if (!String.IsNullOrEmpty(res))
                        {
                            // Each category path comes from the overload below, so one album
                            // string can hold several multi-level paths.
                            res = String.Format("{0};/{1}", ViewCategories(Categoresitem), res);      //各分类之间标识式(分号斜杆分隔)
                        }
                        else
                        {
                            res = ViewCategories(Categoresitem);
                        }

                    }                    
                }

            }

            return res;
        }

        /// <summary>
        /// 遍历 数据实体 结构集，获得文本抽象
        /// </summary>
        /// <param name="DataItem"></param>
        public string ViewCategories(NorteNor_PhotoAlbums_Categorys DataItem)
        {
            // Returns a name path from the root down to this category, with levels joined by ,/.
            string res = string.Empty;

            if (DataItem != null && DataItem.ID > 0)
            {
                if (DataItem.ParentID <= 0)
                {
                    res = DataItem.Name;
                }
                else
                {

                    // Walks up through ParentID, prepending each name. For C under B under A, this
                    // gives C, then B,/C, then A,/B,/C, and stops at the root or at a parent that
                    // cannot be found.
                    while (DataItem != null && DataItem.ID > 0)
                    {
                        if (!String.IsNullOrEmpty(res))
                        {
                            res = String.Format("{0},/{1}", DataItem.Name, res);      //各级之间标识式(逗号斜杆分隔)
                        }
                        else
                        {
                            res = DataItem.Name;
                        }

                        if (DataItem.ParentID <= 0)
                        {
                            break;
                        }

                        if(DataItem.ParentID >0)
                        {
                            DataItem = NorteNor_PhotoAlbums_Categorys.FindByID(DataItem.ParentID);
                        }                    
                    }

                }                
            }

            return res;
        }

        /// <summary>
        /// 导入单个相册分类
        /// </summary>
        /// <param name="DataItem"></param>
        /// <param name="Categories"></param>
        public void ImportCategories(NorteNor_PhotoAlbums_Album DataItem, string Categories)
        {
            // Parses the format that ViewCategories writes. Paths are split on ;/ and levels on
            // ,/. Each level is found or created under the previous one, and the album is linked
            // only to the last level of each path.
            List<string> memList = Common.GetList(Categories, ";/");          //获得一级关系
            foreach (string memItem in memList)      //遍历一级关系
            {
                if (!String.IsNullOrEmpty(memItem))
                {
                    List<string> SubList = Common.GetList(memItem, ",/");      //获得二级关系
                    // The starting parent is a new, unsaved category, so the first level is looked
                    // up by that entity's ID.
                    NorteNor_PhotoAlbums_Categorys DataParentItem = new NorteNor_PhotoAlbums_Categorys();   //设定起始父节点
                    for (int i = 0; i < SubList.Count; i++)           //遍历二级关系
                    {
                        string CateName = SubList[i].Trim();
                        if (!String.IsNullOrEmpty(CateName))
                        {
                            QueryParam qp = new QueryParam();
                            qp.Where.Add(new SearchParam("Name", CateName, SearchType.Equal));
                            qp.Where.Add(new SearchParam("ModuleId", ModuleID, SearchType.Equal));
                            // Matching by parent as well as name lets the same name exist under
                            // different parents.
                            qp.Where.Add(new SearchParam("ParentID", DataParentItem.ID, SearchType.Equal));
                            NorteNor_PhotoAlbums_Categorys ChildItem = NorteNor_PhotoAlbums_Categorys.Find(qp);
                            if (ChildItem == null || ChildItem.ID <= 0)
                            {
                                ChildItem = new NorteNor_PhotoAlbums_Categorys();
                                ChildItem.Name = CateName;
                                ChildItem.LastIP = DataItem.LastIP;
                                ChildItem.LastTime = DataItem.LastTime;
                                ChildItem.LastUser = DataItem.LastUser;
                                ChildItem.ModuleId = DataItem.ModuleId;
                                ChildItem.PortalId = DataItem.PortalId;
                                ChildItem.ParentID = DataParentItem.ID;

                                ChildItem.Insert();
                            }

                            DataParentItem = ChildItem;     //设定下一次的父节点

                            // For example, A,/B;/C links the album to B and to C, but not to A.
                            if (i == SubList.Count - 1)
                            {
                                NorteNor_PhotoAlbums_Category_Relationships rel = new NorteNor_PhotoAlbums_Category_Relationships();
                                rel.AlbumID = DataItem.ID;
                                rel.CategoryID = ChildItem.ID;
                                rel.Insert();
                            }
                        }

                    }
                }
            }            
        }       

        #endregion 

        #region 设置相关

        /// <summary>
        /// 更新模块设置
        /// </summary>
        /// <param name="SettingName"></param>
        /// <param name="SettingValue"></param>
        public void UpdateModuleSetting(string SettingName, string SettingValue)
        {
            UpdateModuleSetting(this.ModuleID, SettingName, SettingValue);
        }

        /// <summary>
        /// 更新模块设置
        /// </summary>
        /// <param name="ModuleId"></param>
        /// <param name="SettingName"></param>
        /// <param name="SettingValue"></param>
        public void UpdateModuleSetting(int ModuleId, string SettingName, string SettingValue)
        {
            ModuleController moduleController = new ModuleController();
            // Empty names or values are skipped without writing anything.
            if (!String.IsNullOrEmpty(SettingName) && !String.IsNullOrEmpty(SettingValue))
            {
                moduleController.UpdateModuleSetting(ModuleId, SettingName, SettingValue);
            }
        }

        /// <summary>
        /// 效果构造设置名称
        /// </summary>
        /// <param name="EffectName"></param>
        /// <param name="ThemeName"></param>
        public string EffectSettingsFormat(string EffectName, string ThemeName)
        {
            // Builds setting keys: effect Effect_01_ImagesLoaded and name Speed give
            // GalleryEffect_01_ImagesLoaded_Speed.
            return String.Format("Gallery{0}_{1}", EffectName, ThemeName);
        }

        /// <summary>
        /// 获得XML效果设置值
        /// </summary>
        /// <param name="PrefixName"></param>
        /// <param name="Name"></param>
        /// <param name="DefaultValue"></param>
        public object ViewXmlSetting(string PrefixName, string Name, object DefaultValue)
        {
            //注意要与Setting_EffectSettingDB对应(EffectSettingsFormat)
            string key = EffectSettingsFormat(PrefixName, Name);                  
            // The stored string is converted to the default value's runtime type, so DefaultValue
            // must not be null; with no stored value, the default is returned unchanged.
            return PhotoAlbums_Settings[key] != null ? ConvertTo.FormatValue(PhotoAlbums_Settings[key].ToString(), DefaultValue.GetType()) : DefaultValue;
        }

        #endregion

    }
}
