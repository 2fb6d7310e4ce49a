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

    public class PortalController
    {
        /// <summary>The portal of the current request, as the host set it.</summary>
        public static PortalSettings GetCurrentPortalSettings()
        {
            return SiteData.Item("PortalSettings") as PortalSettings;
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
        public UserInfo() { UserID = -1; Roles = new string[0]; }

        public int UserID { get; set; }
        public int PortalID { get; set; }
        public string Username { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public bool IsSuperUser { get; set; }
        public string[] Roles { get; set; }

        public bool IsInRole(string role)
        {
            return IsSuperUser || Roles.Contains(role, StringComparer.OrdinalIgnoreCase);
        }
    }

    public class UserController
    {
        /// <summary>The user the host signed in for this request; anonymous (UserID -1) when none.</summary>
        public static UserInfo GetCurrentUserInfo()
        {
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
}
