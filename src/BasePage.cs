/*
 * Base of the module's own pages (back office, popups, service). They are opened directly with
 * ?PortalId=&TabId=&ModuleId=&language=, so the module they serve comes from the query string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Entities.Users;
using DotNetNuke.Security.Permissions;
using DotNetNuke.Services.Localization;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 页面的基类
    /// </summary>
    public class BasePage : DotNetNuke.Framework.PageBase
    {
        private Hashtable _PhotoAlbums_Settings;

        public int ModuleId
        {
            // Read from the query string with 0 as the default, so a page opened without
            // ?ModuleId= has no module to serve.
            get { return WebHelper.GetIntParam(Request, "ModuleId", 0); }
        }

        public int TabId
        {
            get { return WebHelper.GetIntParam(Request, "TabId", 0); }
        }

        public int PortalId
        {
            get { return WebHelper.GetIntParam(Request, "PortalId", 0); }
        }

        public int UserId
        {
            get { return UserController.GetCurrentUserInfo().UserID; }
        }

        public string ModulePath
        {
            get { return TemplateSourceDirectory + "/"; }
        }

        public ModuleInfo ModuleConfiguration
        {
            // Each read makes a new controller call with the ModuleId and TabId from the query
            // string, so a caller that needs the module several times should keep it in a local.
            get { return new ModuleController().GetModule(ModuleId, TabId); }
        }

        public TabInfo TabInfo
        {
            get { return new TabController().GetTab(TabId); }
        }

        public Hashtable PhotoAlbums_Settings
        {
            get
            {
                // Loaded on the first read and kept in _PhotoAlbums_Settings for the rest of this
                // page object; the lookup uses ModuleId from the query string.
                if (_PhotoAlbums_Settings == null)
                    _PhotoAlbums_Settings = new ModuleController().GetModuleSettings(ModuleId);
                return _PhotoAlbums_Settings;
            }
        }

        public int Settings_TabID
        {
            // The tab that shows the albums is the stored PhotoAlbums_TabID setting when there is
            // one, else the current TabId. For example, with no setting and ?TabId=56 it is 56;
            // Convert.ToInt32 throws on a stored value that isn't a number.
            get { return PhotoAlbums_Settings["PhotoAlbums_TabID"] != null ? Convert.ToInt32(PhotoAlbums_Settings["PhotoAlbums_TabID"]) : TabId; }
        }

        public TabInfo Settings_TabInfo
        {
            get { return new TabController().GetTab(Settings_TabID); }
        }

        public string Settings_Seo_UrlParameterName
        {
            get { return ModuleSettingsFacade.Text(PhotoAlbums_Settings, "PhotoAlbums_Seo_UrlParameterName", "ID"); }
        }

        public int Sortby
        {
            get { return ModuleSettingsFacade.Number(PhotoAlbums_Settings, "PhotoAlbums_Sortby", 0); }
        }

        public XmlDBEntity Setting_SkinDB
        {
            // This and Setting_ItemSettingDB read the skin name from PhotoAlbums_SkinName and fall
            // back to ModuleSettingsFacade.DefaultSkin, so both follow the same skin folder.
            get { return ModuleSettingsFacade.XmlDB(ModulePath, "Skins", ModuleSettingsFacade.Text(PhotoAlbums_Settings, "PhotoAlbums_SkinName", ModuleSettingsFacade.DefaultSkin)); }
        }

        public List<SettingEntity> Setting_ItemSettingDB
        {
            get { return ModuleSettingsFacade.Options(ModulePath, "Skins", ModuleSettingsFacade.Text(PhotoAlbums_Settings, "PhotoAlbums_SkinName", ModuleSettingsFacade.DefaultSkin), "ItemSetting.xml"); }
        }

        public int AlbumID
        {
            get { return WebHelper.GetIntParam(Request, "AlbumID", 0); }
        }

        public string language
        {
            // The language comes from the query string, falling back to the portal's default
            // language.
            get { return WebHelper.GetStringParam(Request, "language", PortalSettings.DefaultLanguage); }
        }

        public bool IsAdministrator
        {
            get
            {
                UserInfo user = UserController.GetCurrentUserInfo();
                // Superusers and members of the Administrators role count as administrators.
                return user.IsSuperUser || user.IsInRole("Administrators");
            }
        }

        public string ViewResourceText(string Title, string DefaultValue)
        {
            // The resource file is named after this page's file, so Index_Manager.aspx reads
            // Index_Manager.aspx.resx; a missing or empty text gives DefaultValue.
            string text = Localization.GetString(Title, Localization.GetResourceFile(this, System.IO.Path.GetFileName(AppRelativeVirtualPath) + ".resx"));
            return string.IsNullOrEmpty(text) ? DefaultValue : text;
        }

        /// <summary>
        /// Only who may manage the module goes on: an administrator, a manager named in the settings, or an editor
        /// </summary>
        public void VerificationAuthor()
        {
            ModuleInfo module = ModuleConfiguration;
            // A module that can't be found, from a wrong ModuleId or TabId, denies access even to
            // an administrator.
            bool allowed = module != null && (IsAdministrator
                || ModuleSettingsFacade.IsManager(PhotoAlbums_Settings, UserController.GetCurrentUserInfo())
                || ModulePermissionController.HasModuleAccess(DotNetNuke.Security.SecurityAccessLevel.Edit, "CONTENT", module));
            if (!allowed)
                Response.Redirect(DotNetNuke.Common.Globals.NavigateURL(TabId), true);
        }

        /// <summary>
        /// Loads a control of the module into the place holder, for this page's module
        /// </summary>
        public void LoadModule(string ControlName, ref PlaceHolder Holder)
        {
            // The control's path is relative to this page's folder, and the cast throws when the
            // control does not derive from basePortalModule.
            basePortalModule control = (basePortalModule)LoadControl(string.Format("{0}/{1}", TemplateSourceDirectory, ControlName));
            // The control is given the module that this page's query string names, so it serves
            // the same module as the page.
            control.ModuleConfiguration = ModuleConfiguration;
            // The control's ID is the file name without its extension, so "List.ascx" gives
            // "List".
            control.ID = System.IO.Path.GetFileNameWithoutExtension(ControlName);
            control.LocalResourceFile = Localization.GetResourceFile(this, ControlName + ".resx");
            Holder.Controls.Add(control);
        }

        public string GetPhotoPath(NorteNor_PhotoAlbums_Photo Photo)
        {
            return ModuleSettingsFacade.PhotoPath(PortalSettings, Photo);
        }

        public string GetPhotoExtension(NorteNor_PhotoAlbums_Photo Photo)
        {
            return ModuleSettingsFacade.PhotoExtension(ModulePath, PortalSettings, Photo);
        }
    }
}
