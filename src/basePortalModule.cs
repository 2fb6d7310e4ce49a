/*
 * Base of the module's controls. It holds the settings facade (the module's own settings, and those of
 * the gallery a widget is bound to), the package descriptors of the chosen skin, skin effect and
 * effect, the back office URLs, template rendering, rights and the licence state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Entities.Users;
using DotNetNuke.Security;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;
using NorteNor.Modules.License2;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 模块控件的基类
    /// </summary>
    public class basePortalModule : PortalModuleBase
    {
        private Hashtable _PhotoAlbums_Settings;
        private string _BaseModuleName;
        private AuthorizationEntity _Authorization;

        #region 设置

        /// <summary>
        /// The module whose albums are shown: the bound gallery of a widget, else this module
        /// </summary>
        public int Settings_ModuleID
        {
            get { return Settings["PhotoAlbums_ModuleID"] != null ? Convert.ToInt32(Settings["PhotoAlbums_ModuleID"]) : ModuleId; }
        }

        public int Settings_TabID
        {
            get { return Settings["PhotoAlbums_TabID"] != null ? Convert.ToInt32(Settings["PhotoAlbums_TabID"]) : TabId; }
        }

        public TabInfo Settings_TabInfo
        {
            get { return new TabController().GetTab(Settings_TabID); }
        }

        /// <summary>
        /// Settings of the module whose albums are shown
        /// </summary>
        public Hashtable PhotoAlbums_Settings
        {
            get
            {
                if (_PhotoAlbums_Settings == null)
                    _PhotoAlbums_Settings = Settings_ModuleID == ModuleId ? Settings : new ModuleController().GetModuleSettings(Settings_ModuleID);
                return _PhotoAlbums_Settings;
            }
        }

        public string Settings_Seo_UrlParameterName
        {
            get { return ModuleSettingsFacade.Text(PhotoAlbums_Settings, "PhotoAlbums_Seo_UrlParameterName", "ID"); }
        }

        public string Settings_SkinName
        {
            get { return ModuleSettingsFacade.Text(PhotoAlbums_Settings, "PhotoAlbums_SkinName", ModuleSettingsFacade.DefaultSkin); }
        }

        public string Settings_SkinThemeName
        {
            get { return ModuleSettingsFacade.Text(PhotoAlbums_Settings, "PhotoAlbums_SkinThemeName", ModuleSettingsFacade.DefaultTheme); }
        }

        public string Settings_SkinEffectName
        {
            get { return ModuleSettingsFacade.Text(PhotoAlbums_Settings, "PhotoAlbums_SkinEffectName", ModuleSettingsFacade.DefaultSkinEffect); }
        }

        public string Settings_SkinEffectThemeName
        {
            get { return ModuleSettingsFacade.Text(PhotoAlbums_Settings, "PhotoAlbums_SkinEffectThemeName", ModuleSettingsFacade.DefaultTheme); }
        }

        /// <summary>
        /// The dashboard effect: a setting of this module
        /// </summary>
        public string Settings_EffectName
        {
            get { return ModuleSettingsFacade.Text(Settings, "PhotoAlbums_EffectName", ModuleSettingsFacade.DefaultEffect); }
        }

        public string Settings_EffectThemeName
        {
            get { return ModuleSettingsFacade.Text(Settings, "PhotoAlbums_EffectThemeName", ModuleSettingsFacade.DefaultTheme); }
        }

        public XmlDBEntity Setting_SkinDB
        {
            get { return ModuleSettingsFacade.XmlDB(ModulePath, "Skins", Settings_SkinName); }
        }

        public XmlDBEntity Setting_SkinEffectDB
        {
            get { return ModuleSettingsFacade.XmlDB(ModulePath, "SkinEffects", Settings_SkinEffectName); }
        }

        public XmlDBEntity Setting_EffectDB
        {
            get { return ModuleSettingsFacade.XmlDB(ModulePath, "Effects", Settings_EffectName); }
        }

        public List<SettingEntity> Setting_SkinSettingDB
        {
            get { return ModuleSettingsFacade.Options(ModulePath, "Skins", Settings_SkinName, "SkinSetting.xml"); }
        }

        public List<SettingEntity> Setting_EffectSettingDB
        {
            get { return ModuleSettingsFacade.Options(ModulePath, "Effects", Settings_EffectName, "EffectSetting.xml"); }
        }

        public List<SettingEntity> Setting_ItemSettingDB
        {
            get { return ModuleSettingsFacade.Options(ModulePath, "Skins", Settings_SkinName, "ItemSetting.xml"); }
        }

        /// <summary>
        /// The key of a package's option among the module settings
        /// </summary>
        public string SettingsFormat(string Prefix, string Name)
        {
            return ModuleSettingsFacade.SettingsFormat(Prefix, Name);
        }

        public void UpdateModuleSetting(string SettingName, string SettingValue)
        {
            new ModuleController().UpdateModuleSetting(ModuleId, SettingName, SettingValue);
            _PhotoAlbums_Settings = null;
        }

        /// <summary>
        /// Settings changed: what was read of them is read again
        /// </summary>
        public void SynchronizeModule()
        {
            _PhotoAlbums_Settings = null;
        }

        public int Sortby
        {
            get { return ModuleSettingsFacade.Number(PhotoAlbums_Settings, "PhotoAlbums_Sortby", 0); }
        }

        public int PageSize
        {
            get { return ModuleSettingsFacade.Number(PhotoAlbums_Settings, "PhotoAlbums_PageSize", 10); }
        }

        public int ManagerPageSize
        {
            get { return ModuleSettingsFacade.Number(PhotoAlbums_Settings, "PhotoAlbums_ManagerPageSize", 10); }
        }

        /// <summary>
        /// Name of the desktop module, such as NorteNor.PhotoAlbums
        /// </summary>
        public string BaseModuleName
        {
            get { return _BaseModuleName ?? (ModuleConfiguration != null ? ModuleConfiguration.ModuleName : ""); }
            set { _BaseModuleName = value; }
        }

        #endregion

        #region 请求

        /// <summary>
        /// The album id of the query string, under the name the SEO settings give, else under "ID" (the
        /// name of the links built without friendly URLs, of the sharing tool and of the site search)
        /// </summary>
        public int AlbumID
        {
            get { return WebHelper.GetIntParam(Request, Settings_Seo_UrlParameterName, WebHelper.GetIntParam(Request, "ID", 0)); }
        }

        public string language
        {
            get { return WebHelper.GetStringParam(Request, "language", PortalSettings.DefaultLanguage); }
        }

        public UserTime xUserTime
        {
            get { return new UserTime(); }
        }

        public HttpContext HttpContext
        {
            get { return Context; }
        }


        public string xUrl()
        {
            return xUrl("", "", "");
        }

        public string xUrl(string Token)
        {
            return xUrl("", "", Token);
        }

        /// <summary>
        /// The back office page of a token, with a key and value and "name=value" parameters
        /// </summary>
        public string xUrl(string KeyName, string KeyValue, string Token, params string[] AddParameters)
        {
            string url = string.Format("{0}Index_Manager.aspx?PortalId={1}&TabId={2}&ModuleId={3}", ResolveUrl(ModulePath), PortalId, TabId, ModuleId);
            if (!string.IsNullOrEmpty(Token)) url += "&Token=" + Token;
            url += "&language=" + HttpUtility.UrlEncode(language);
            if (!string.IsNullOrEmpty(KeyName)) url += string.Format("&{0}={1}", KeyName, KeyValue);
            foreach (string parameter in AddParameters)
                if (!string.IsNullOrEmpty(parameter)) url += "&" + parameter;
            return url;
        }

        public string ViewResourceText(string Title, string DefaultValue)
        {
            string text = Localization.GetString(Title, LocalResourceFile);
            return string.IsNullOrEmpty(text) ? DefaultValue : text;
        }

        public void ProcessModuleLoadException(Exception exc)
        {
            Exceptions.ProcessModuleLoadException(this, exc);
        }

        #endregion

        #region 视图

        /// <summary>
        /// Renders a template of a package with the values of the table, the helper as $ViewFormat
        /// </summary>
        public string ViewTemplate(XmlDBEntity XmlDB, string FileName, Hashtable ht, TemplateFormat tf)
        {
            VelocityHelper vh = new VelocityHelper(this, XmlDB);
            foreach (DictionaryEntry entry in ht)
                vh.Put(entry.Key.ToString(), entry.Value);
            vh.Put("ViewFormat", tf);
            return vh.Display(FileName);
        }

        public string ViewNoTemplate()
        {
            return string.Format("<div class=\"dnnFormMessage dnnFormWarning\">{0}</div>", ViewResourceText("NoTemplate", "No skin has been chosen for this module."));
        }

        public string ViewNoSettingBind()
        {
            return string.Format("<div class=\"dnnFormMessage dnnFormWarning\">{0}</div>", ViewResourceText("NoSettingBind", "Bind this module to a photo albums module in its Settings."));
        }

        public string ViewNoDisplay()
        {
            return string.Format("<div class=\"dnnFormMessage dnnFormWarning\">{0}</div>", ViewResourceText("NoDisplay", "You may not view this album."));
        }

        /// <summary>
        /// Links a style sheet into the page head once per key
        /// </summary>
        public void BindStyleFile(string Key, string Path)
        {
            ModuleSettingsFacade.Link(Page, Key, Path);
        }

        /// <summary>
        /// Links the scripts a package ships in its folder (*.js) into the page
        /// </summary>
        public void BindXmlDBToPage(XmlDBEntity XmlDB, string SettingName)
        {
            ModuleSettingsFacade.Scripts(Page, string.Format("{0}{1}s/{2}/", ModulePath, SettingName, XmlDB.Name));
        }

        /// <summary>
        /// Links the module's view scripts (Resource/js/*.js)
        /// </summary>
        public void LoadViewScript()
        {
            ModuleSettingsFacade.Scripts(Page, ModulePath + "Resource/js/");
        }

        /// <summary>
        /// Links the back office's style sheet and scripts (Resource/manager/) into a page the module is on
        /// </summary>
        public void LoadManagerScript()
        {
            ModuleSettingsFacade.Link(Page, "PhotoAlbums_Manager", ModulePath + "Resource/manager/manager.css");
            ModuleSettingsFacade.Scripts(Page, ModulePath + "Resource/manager/");
        }

        /// <summary>
        /// Whether the back office shows its administrator parts (licence, version, packages): to administrators
        /// </summary>
        public bool DisplayAdminOption
        {
            get { return IsAdministrator; }
        }

        public string GetPhotoPath(NorteNor_PhotoAlbums_Photo Photo)
        {
            return ModuleSettingsFacade.PhotoPath(PortalSettings, Photo);
        }

        /// <summary>
        /// Preview image of a library item: a thumbnail of a picture, the icon of its type otherwise
        /// </summary>
        public string GetPhotoExtension(NorteNor_PhotoAlbums_Photo Photo)
        {
            return ModuleSettingsFacade.PhotoExtension(ModulePath, PortalSettings, Photo);
        }

        /// <summary>
        /// The given URL for a picture's extension, the icon of the file type otherwise
        /// </summary>
        public string GetPhotoExtension(string Extension, string PictureUrl)
        {
            return ModuleSettingsFacade.IsPicture(Extension) ? PictureUrl : ModuleSettingsFacade.FileTypeIcon(ModulePath, Extension);
        }

        /// <summary>
        /// Avatar of a user, as the templates show it
        /// </summary>
        public string ViewUserPic(UserInfo uInfo)
        {
            return new TemplateFormat(this).ViewUserPic(uInfo);
        }

        /// <summary>
        /// A grid bound to no rows still shows its header: it is bound to the blank item, whose row
        /// becomes one cell saying there is nothing to show
        /// </summary>
        public void BindGridViewEmpty<T>(GridView Grid, T BlankItem)
        {
            if (Grid.Rows.Count > 0) return;
            Grid.DataSource = new List<T> { BlankItem };
            Grid.DataBind();
            if (Grid.Rows.Count == 0) return;
            GridViewRow row = Grid.Rows[0];
            int span = row.Cells.Count;
            row.Cells.Clear();
            row.Cells.Add(new TableCell { ColumnSpan = span, Text = ViewResourceText("NoRecords", "No records found."), CssClass = "empty" });
        }

        #endregion

        #region 权限与授权

        /// <summary>
        /// A super user or an administrator of the portal
        /// </summary>
        public bool IsAdministrator
        {
            get { return UserInfo.IsSuperUser || UserInfo.IsInRole("Administrators"); }
        }

        /// <summary>
        /// A manager of the module: a role or user named in the setting PhotoAlbums_ManagerModule
        /// </summary>
        public bool IsAdmin
        {
            get { return ModuleSettingsFacade.IsManager(PhotoAlbums_Settings, UserInfo); }
        }

        /// <summary>
        /// Whether the current user may manage the album: an administrator, a manager, or its author
        /// </summary>
        public bool CanManageAlbum(NorteNor_PhotoAlbums_Album aObj)
        {
            return this.IsAdministrator || this.IsAdmin || aObj.CreateUser == this.UserId;
        }

        /// <summary>
        /// Whether the comment lies in the comment list's scope: one of the module's, and for a non-administrator
        /// only one on his own albums (Manager_CommentList.BindSearch)
        /// </summary>
        public bool IsInCommentScope(NorteNor_PhotoAlbums_Comments comment)
        {
            return comment.ID > 0 && comment.ModuleId == ModuleId
                && (IsAdministrator || IsAdmin || NorteNor_PhotoAlbums_Album.FindByKeyForEdit(comment.AlbumID).CreateUser == UserId);
        }

        /// <summary>
        /// The licence record, read once for the control
        /// </summary>
        public AuthorizationEntity Authorization
        {
            get { return _Authorization ?? (_Authorization = ViewManagerAuthentication()); }
        }

        public AuthorizationEntity ViewManagerAuthentication()
        {
            return Licensing.Authorize(ModuleSettingsFacade.ProductName, ViewMachineKey());
        }

        public bool IsExpiration
        {
            get { return Authorization.ExpirationTime < DateTime.Now; }
        }

        public int ExpirationDays
        {
            get { return Math.Max(0, (int)Math.Ceiling((Authorization.ExpirationTime - DateTime.Now).TotalDays)); }
        }

        public string ViewMachineKey()
        {
            return Licensing.MachineKey(ModuleSettingsFacade.ProductName);
        }

        /// <summary>
        /// Asks the licence server to activate this installation
        /// </summary>
        public void RemoteAuthentication()
        {
            _Authorization = Licensing.Activate(ModuleSettingsFacade.ProductName, ViewMachineKey());
        }

        #endregion
    }

    /// <summary>
    /// The user's clock (the server's here)
    /// </summary>
    public class UserTime
    {
        public DateTime DateTimeNow
        {
            get { return DateTime.Now; }
        }

        public DateTime ServerToClientTime(DateTime ServerTime)
        {
            return ServerTime;
        }
    }

    /// <summary>
    /// What basePortalModule and BasePage share: settings with defaults, package files, page links, paths
    /// </summary>
    internal static class ModuleSettingsFacade
    {
        public const string ProductName = "NorteNor.PhotoAlbums";
        public const string DefaultSkin = "Skin_01_AnythingSlider";
        public const string DefaultSkinEffect = "Effect_01_ImagesLoaded";
        public const string DefaultEffect = "Effect_01_PhotoList";
        public const string DefaultTheme = "Default";

        public static string Text(Hashtable settings, string key, string defaultValue)
        {
            return settings[key] != null && !string.IsNullOrEmpty(settings[key].ToString()) ? settings[key].ToString() : defaultValue;
        }

        public static int Number(Hashtable settings, string key, int defaultValue)
        {
            int value;
            return settings[key] != null && int.TryParse(settings[key].ToString(), out value) ? value : defaultValue;
        }

        /// <summary>Same key as ImportExportHelper.EffectSettingsFormat, so that settings export and import round-trip.</summary>
        public static string SettingsFormat(string prefix, string name)
        {
            return string.Format("Gallery{0}_{1}", prefix, name);
        }

        /// <summary>The descriptor SkinDB.xml of a package folder; an empty one when it is missing or names no package.</summary>
        public static XmlDBEntity XmlDB(string modulePath, string family, string name)
        {
            DirectoryInfo folder = new DirectoryInfo(HttpContext.Current.Server.MapPath(string.Format("{0}{1}/{2}/", modulePath, family, name)));
            return ConvertTo.GetXmlDB(new[] { folder }).FirstOrDefault() ?? new XmlDBEntity();
        }

        public static List<SettingEntity> Options(string modulePath, string family, string name, string file)
        {
            string path = HttpContext.Current.Server.MapPath(string.Format("{0}{1}/{2}/{3}", modulePath, family, name, file));
            return File.Exists(path) ? new XmlFormat(path).ToList<SettingEntity>() : new List<SettingEntity>();
        }

        /// <summary>Stored photo: {HomeDirectory}NorteNor_PhotoAlbums/{ModuleId}/{AlbumID}/{FileName}.</summary>
        public static string PhotoPath(PortalSettings portal, NorteNor_PhotoAlbums_Photo photo)
        {
            return string.Format("{0}NorteNor_PhotoAlbums/{1}/{2}/{3}", portal.HomeDirectory, photo.ModuleId, photo.AlbumID, photo.FileName);
        }

        public static bool IsPicture(string extension)
        {
            return ",jpg,jpeg,gif,png,bmp,".Contains("," + (extension ?? "").TrimStart('.').ToLowerInvariant() + ",");
        }

        /// <summary>Preview of a library item: the thumbnail service for a picture, else the icon of its type.</summary>
        public static string PhotoExtension(string modulePath, PortalSettings portal, NorteNor_PhotoAlbums_Photo photo)
        {
            if (photo == null || photo.ID <= 0 || !IsPicture(photo.FileSuffix)) return FileTypeIcon(modulePath, photo == null ? "" : photo.FileSuffix);
            return string.Format("{0}Resource_Service.aspx?Token=thumbnail&PortalId={1}&ID={2}&width=200&height=200&mode=AUTO", modulePath, portal.PortalId, photo.ID);
        }

        /// <summary>Resource/images/filetypes/{video, zip, doc or file}.png by the extension.</summary>
        public static string FileTypeIcon(string modulePath, string extension)
        {
            string e = "," + (extension ?? "").TrimStart('.').ToLowerInvariant() + ",";
            string kind = ",mp4,mkv,avi,ogv,webm,m4v,flv,swf,".Contains(e) ? "video"
                : ",zip,rar,7z,gz,tar,".Contains(e) ? "zip"
                : ",txt,doc,docx,xls,xlsx,ppt,pptx,pdf,rtf,".Contains(e) ? "doc" : "file";
            return string.Format("{0}Resource/images/filetypes/{1}.png", modulePath, kind);
        }

        /// <summary>A setting ",role:Name,user:Id,..." naming the module's managers.</summary>
        public static bool IsManager(Hashtable settings, UserInfo user)
        {
            if (user.UserID <= 0) return false;
            string managers = "," + Text(settings, "PhotoAlbums_ManagerModule", "") + ",";
            return managers.Contains(",user:" + user.UserID + ",") || user.Roles.Any(r => managers.Contains(",role:" + r + ","));
        }

        public static void Link(Page page, string key, string path)
        {
            if (page == null || page.Header == null || page.Items["Style_" + key] != null) return;
            page.Items["Style_" + key] = path;
            HtmlLink link = new HtmlLink { Href = page.ResolveUrl(path) };
            link.Attributes["rel"] = "stylesheet";
            link.Attributes["type"] = "text/css";
            page.Header.Controls.Add(link);
        }

        public static void Scripts(Page page, string folder)
        {
            string path = HttpContext.Current.Server.MapPath(folder);
            if (page == null || page.Header == null || !Directory.Exists(path)) return;
            foreach (string file in Directory.GetFiles(path, "*.js").OrderBy(f => f))
            {
                string src = page.ResolveUrl(folder + Path.GetFileName(file));
                if (page.Items["Script_" + src] != null) continue;
                page.Items["Script_" + src] = src;
                page.Header.Controls.Add(new LiteralControl(string.Format("<script type=\"text/javascript\" src=\"{0}\"></script>", src)));
            }
        }
    }
}
