/*
 * Stand-in for the DotNetNuke host program's entities (not the real DotNetNuke): only the types and
 * members the module calls, backed by the host's site definition and settings store (Site.cs).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Entities.Users;
using DotNetNuke.Security;
using DotNetNuke.Security.Permissions;

namespace DotNetNuke.Entities.Portals
{
    public class PortalSettings
    {
        public PortalSettings() { }

        public PortalSettings(int portalId) : this(-1, new PortalAliasInfo { PortalID = portalId }) { }

        public PortalSettings(int tabID, PortalAliasInfo objPortalAliasInfo)
        {
            PortalSettings site = SiteData.Portal(objPortalAliasInfo.PortalID);
            PortalId = site.PortalId;
            PortalName = site.PortalName;
            HomeDirectory = site.HomeDirectory;
            DefaultLanguage = site.DefaultLanguage;
            SuperTabId = site.SuperTabId;
            PortalAlias = objPortalAliasInfo;
            ActiveTab = new TabController().GetTab(tabID);
        }

        public int PortalId { get; set; }
        public string PortalName { get; set; }
        public string HomeDirectory { get; set; }
        public string DefaultLanguage { get; set; }
        public int SuperTabId { get; set; }
        public PortalAliasInfo PortalAlias { get; set; }
        public TabInfo ActiveTab { get; set; }

        /// <summary>The host's settings.</summary>
        public Hashtable HostSettings
        {
            // In this stub the table holds only the FileExtensions key, and a new table is built
            // on each read. In DotNetNuke, HostSettings holds all of the host's settings.
            get { return new Hashtable { { "FileExtensions", DotNetNuke.Entities.Host.Host.FileExtensions } }; }
        }

        public string HomeDirectoryMapPath
        {
            get { return SiteData.MapPath(HomeDirectory).TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar; }
        }

        public static Hashtable GetModuleSettings(int ModuleId)
        {
            return new ModuleController().GetModuleSettings(ModuleId);
        }
    }

    public class PortalAliasInfo
    {
        public int PortalID { get; set; }
        public string HTTPAlias { get; set; }
    }

    public class PortalAliasController
    {
        /// <summary>The portal's aliases: the host name of the current request, if the portal is the request's.</summary>
        public ArrayList GetPortalAliasArrayByPortalID(int PortalID)
        {
            // This stub returns at most one alias: the host name of the current request, and only
            // when the request is for this portal. DotNetNuke returns every alias registered for
            // the portal, whatever the request.
            ArrayList aliases = new ArrayList();
            PortalSettings current = PortalController.GetCurrentPortalSettings();
            if (current != null && current.PortalId == PortalID && current.PortalAlias != null && !string.IsNullOrEmpty(current.PortalAlias.HTTPAlias))
                aliases.Add(new PortalAliasInfo { PortalID = PortalID, HTTPAlias = current.PortalAlias.HTTPAlias });
            return aliases;
        }
    }

    public class PortalInfo
    {
        public int PortalID { get; set; }
        public string PortalName { get; set; }
        public string HomeDirectory { get; set; }
    }

    public class PortalController
    {
        /// <summary>The portal of the current request, as the host set it; null outside a request.</summary>
        public static PortalSettings GetCurrentPortalSettings()
        {
            SiteData.SetUpRequest();
            return SiteData.Item("PortalSettings") as PortalSettings;
        }

        public PortalInfo GetPortal(int PortalId)
        {
            PortalSettings site = SiteData.Portal(PortalId);
            if (site == null) return null;
            return new PortalInfo { PortalID = site.PortalId, PortalName = site.PortalName, HomeDirectory = site.HomeDirectory };
        }

        /// <summary>True unless the file would take the portal's home folder over its quota (none: no limit).</summary>
        public bool HasSpaceAvailable(int portalId, long fileSizeBytes)
        {
            PortalSettings site = SiteData.Portal(portalId);
            if (site == null) return false;
            long quota = SiteData.Quota(portalId);
            if (quota == 0) return true;
            System.IO.DirectoryInfo home = new System.IO.DirectoryInfo(site.HomeDirectoryMapPath);
            // This stub measures use by adding up the lengths of all files under the home folder
            // on disk, and it gives false for an unknown portal. DotNetNuke takes the used space
            // from its file records.
            long used = home.Exists ? home.EnumerateFiles("*", System.IO.SearchOption.AllDirectories).Sum(f => f.Length) : 0;
            return used + fileSizeBytes <= quota;
        }
    }
}

namespace DotNetNuke.Entities.Host
{
    public static class Host
    {
        /// <summary>Extensions (no dots, comma-separated) of the files users may put in the portal: images, zip, common documents and media, and the style sheets, XML, templates and scripts of skins.</summary>
        public static string FileExtensions
        {
            get
            {
                // This stub gives a fixed list. In DotNetNuke the host administrator can change
                // the allowed extensions in the host settings.
                return "jpg,jpeg,jpe,gif,png,bmp,tif,tiff,ico,webp,zip,txt,pdf,rtf,csv,doc,docx,xls,xlsx,ppt,pptx,odt,ods,odp,"
                    + "mp3,wav,mp4,m4v,mov,wmv,avi,mpg,mpeg,flv,webm,ogv,css,xml,html,htm,js";
            }
        }
    }
}

namespace DotNetNuke.Entities.Tabs
{
    public class TabInfo
    {
        public int TabID { get; set; }
        public int PortalID { get; set; }
        public int ParentId { get; set; }
        public string TabName { get; set; }
        public bool IsDeleted { get; set; }
        public string LocalizedTabName { get { return TabName; } }
    }

    public class TabController
    {
        public TabInfo GetTab(int TabId)
        {
            return SiteData.Tabs().FirstOrDefault(t => t.TabID == TabId);
        }

        public TabInfo GetTab(int TabId, int PortalId, bool ignoreCache)
        {
            return SiteData.Tabs().FirstOrDefault(t => t.TabID == TabId && t.PortalID == PortalId);
        }

        public ArrayList GetTabs(int PortalId)
        {
            return new ArrayList(SiteData.Tabs().Where(t => t.PortalID == PortalId).ToList());
        }
    }
}

namespace DotNetNuke.Entities.Users
{
    public class UserInfo
    {
        public UserInfo() { UserID = -1; Roles = new string[0]; Profile = new UserProfile(); }

        public int UserID { get; set; }
        public int PortalID { get; set; }
        public string Username { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public bool IsSuperUser { get; set; }
        public string[] Roles { get; set; }
        public UserProfile Profile { get; set; }

        public bool IsInRole(string role)
        {
            return IsSuperUser || Roles.Contains(role, StringComparer.OrdinalIgnoreCase);
        }
    }

    public class UserProfile
    {
        private readonly IDictionary<string, string> properties;

        public UserProfile() : this(new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)) { }

        public UserProfile(IDictionary<string, string> properties)
        {
            this.properties = properties;
        }

        /// <summary>The profile property's value; "" when the user has none.</summary>
        public string GetPropertyValue(string propName)
        {
            string value;
            return propName != null && properties.TryGetValue(propName, out value) ? value : "";
        }

        public void SetPropertyValue(string propName, string propValue)
        {
            properties[propName] = propValue;
        }
    }

    public class UserController
    {
        /// <summary>The user the host signed in for this request; anonymous (UserID -1) when none.</summary>
        public static UserInfo GetCurrentUserInfo()
        {
            SiteData.SetUpRequest();
            return SiteData.Item("UserInfo") as UserInfo ?? new UserInfo();
        }

        public static UserInfo GetUserById(int portalId, int userId)
        {
            return SiteData.Users().FirstOrDefault(u => u.UserID == userId && (u.PortalID == portalId || u.IsSuperUser));
        }

        public static UserInfo GetUser(int portalId, int userId, bool isHydrated)
        {
            return GetUserById(portalId, userId);
        }

        public static ArrayList GetUsers(int portalId)
        {
            return new ArrayList(SiteData.Users().Where(u => u.PortalID == portalId || u.IsSuperUser).ToList());
        }
    }
}

namespace DotNetNuke.Entities.Modules
{
    public class DesktopModuleInfo
    {
        public int DesktopModuleID { get; set; }
        public string ModuleName { get; set; }
        public string FolderName { get; set; }
        public string Version { get; set; }
    }

    public class DesktopModuleController
    {
        public DesktopModuleInfo GetDesktopModuleByModuleName(string moduleName)
        {
            return SiteData.DesktopModule(d => (string)d.Attribute("name") == moduleName);
        }
    }

    public class ModuleInfo
    {
        public int ModuleID { get; set; }
        public int TabID { get; set; }
        public int TabModuleID { get; set; }
        public int PortalID { get; set; }
        public int DesktopModuleID { get; set; }
        public string ModuleTitle { get; set; }
        public string ModuleName { get; set; }
        public string ModuleDefinition { get; set; }
        public string Version { get; set; }
        public bool IsDeleted { get; set; }
        public string AuthorizedEditRoles { get; set; }
        public ModulePermissionCollection ModulePermissions { get; set; }
    }

    public class ModuleController
    {
        public ModuleInfo GetModule(int moduleID)
        {
            return SiteData.Modules().FirstOrDefault(m => m.ModuleID == moduleID);
        }

        public ModuleInfo GetModule(int moduleID, int tabID)
        {
            return SiteData.Modules().FirstOrDefault(m => m.ModuleID == moduleID && m.TabID == tabID);
        }

        public ModuleInfo GetModule(int moduleID, int tabID, bool ignoreCache)
        {
            return GetModule(moduleID, tabID);
        }

        public Dictionary<int, ModuleInfo> GetTabModules(int tabID)
        {
            return SiteData.Modules().Where(m => m.TabID == tabID).ToDictionary(m => m.ModuleID);
        }

        public Hashtable GetModuleSettings(int ModuleId)
        {
            return SiteData.ReadSettings("ModuleSettings", "ModuleID", ModuleId);
        }

        public Hashtable GetTabModuleSettings(int TabModuleId)
        {
            return SiteData.ReadSettings("TabModuleSettings", "TabModuleID", TabModuleId);
        }

        public void UpdateModuleSetting(int ModuleId, string SettingName, string SettingValue)
        {
            SiteData.WriteSetting("ModuleSettings", "ModuleID", ModuleId, SettingName, SettingValue);
        }
    }

    /// <summary>A module's search entries, for the host's search index.</summary>
    public interface ISearchable
    {
        DotNetNuke.Services.Search.SearchItemInfoCollection GetSearchItems(ModuleInfo ModInfo);
    }

    /// <summary>A module whose content the host can export and import.</summary>
    public interface IPortable
    {
        string ExportModule(int ModuleID);
        void ImportModule(int ModuleID, string Content, string Version, int UserID);
    }

    /// <summary>A module control with actions for the host's module menu.</summary>
    public interface IActionable
    {
        DotNetNuke.Entities.Modules.Actions.ModuleActionCollection ModuleActions { get; }
    }
}

namespace DotNetNuke.Entities.Modules.Actions
{
    public class ModuleAction
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string CommandName { get; set; }
        public string CommandArgument { get; set; }
        public string Icon { get; set; }
        public string Url { get; set; }
        public bool UseActionEvent { get; set; }
        public SecurityAccessLevel Secure { get; set; }
        public bool Visible { get; set; }
        public bool NewWindow { get; set; }
    }

    /// <summary>
    /// This stub derives from List of ModuleAction, so every list method is open to callers.
    /// DotNetNuke's ModuleActionCollection is built on CollectionBase instead.
    /// </summary>
    public class ModuleActionCollection : List<ModuleAction>
    {
        public ModuleAction Add(int ID, string Title, string CmdName, string CmdArg, string Icon, string Url, bool UseActionEvent, SecurityAccessLevel Secure, bool Visible, bool NewWindow)
        {
            ModuleAction action = new ModuleAction
            {
                ID = ID, Title = Title, CommandName = CmdName, CommandArgument = CmdArg, Icon = Icon, Url = Url,
                UseActionEvent = UseActionEvent, Secure = Secure, Visible = Visible, NewWindow = NewWindow
            };
            Add(action);
            return action;
        }
    }
}
