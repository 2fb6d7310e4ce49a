/*
 * Stand-in for the DotNetNuke host program's control and page bases (not the real DotNetNuke): a module
 * control gets its identity from ModuleConfiguration, which the host (or a parent control) sets;
 * the portal and the signed-in user come from the request, as the host put them there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Web.UI;
using DotNetNuke.Common;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;
using DotNetNuke.Security;

namespace DotNetNuke.Framework
{
    public class UserControlBase : UserControl
    {
        public PortalSettings PortalSettings
        {
            get { return PortalController.GetCurrentPortalSettings(); }
        }
    }

    public class PageBase : Page
    {
        public PortalSettings PortalSettings
        {
            get { return PortalController.GetCurrentPortalSettings(); }
        }
    }
}

namespace DotNetNuke.Common.Controls
{
    /// <summary>The host page's form.</summary>
    public class Form : System.Web.UI.HtmlControls.HtmlForm
    {
    }
}

namespace DotNetNuke.Entities.Modules
{
    public class PortalModuleBase : DotNetNuke.Framework.UserControlBase
    {
        private string localResourceFile;
        private Hashtable settings;
        private int settingsVersion;
        private int nextActionId;

        public ModuleInfo ModuleConfiguration { get; set; }

        public int ModuleId { get { return ModuleConfiguration != null ? ModuleConfiguration.ModuleID : -1; } }
        public int TabId { get { return ModuleConfiguration != null ? ModuleConfiguration.TabID : -1; } }
        public int TabModuleId { get { return ModuleConfiguration != null ? ModuleConfiguration.TabModuleID : -1; } }

        public int PortalId
        {
            get
            {
                if (ModuleConfiguration != null) return ModuleConfiguration.PortalID;
                return PortalSettings != null ? PortalSettings.PortalId : 0;
            }
        }

        public UserInfo UserInfo { get { return UserController.GetCurrentUserInfo(); } }
        public int UserId { get { return UserInfo.UserID; } }

        public PortalAliasInfo PortalAlias
        {
            get { return PortalSettings != null ? PortalSettings.PortalAlias : null; }
        }

        /// <summary>True when the current user is in the module's edit roles, or a super user.</summary>
        public bool IsEditable
        {
            get { return ModuleConfiguration != null ? PortalSecurity.IsInRoles(ModuleConfiguration.AuthorizedEditRoles) : UserInfo.IsSuperUser; }
        }

        /// <summary>Ids for this control's module actions: 1, 2, ...</summary>
        public int GetNextActionID()
        {
            return ++nextActionId;
        }

        /// <summary>The host page's URL of the module's control for the key.</summary>
        public string EditUrl(string ControlKey)
        {
            return EditUrl("", "", ControlKey);
        }

        /// <summary>The host page's URL of the module's control for the key, with KeyName=KeyValue and "name=value" parameters.</summary>
        public string EditUrl(string KeyName, string KeyValue, string ControlKey, params string[] AdditionalParameters)
        {
            List<string> parameters = new List<string> { "mid=" + ModuleId };
            if (!string.IsNullOrEmpty(KeyName))
                parameters.Add(KeyName + "=" + KeyValue);
            parameters.AddRange(AdditionalParameters ?? new string[0]);
            return Globals.NavigateURL(TabId, ControlKey, parameters.ToArray());
        }

        /// <summary>Virtual folder of the control, with a trailing slash.</summary>
        public string ModulePath { get { return TemplateSourceDirectory + "/"; } }

        /// <summary>Tab-module settings, then module settings over them; a missing key gives null.</summary>
        public Hashtable Settings
        {
            get
            {
                if (settings == null || settingsVersion != SiteData.SettingsVersion)
                {
                    settingsVersion = SiteData.SettingsVersion;
                    ModuleController controller = new ModuleController();
                    settings = controller.GetTabModuleSettings(TabModuleId);
                    foreach (DictionaryEntry entry in controller.GetModuleSettings(ModuleId))
                        settings[entry.Key] = entry.Value;
                }
                return settings;
            }
        }

        public string LocalResourceFile
        {
            get
            {
                if (localResourceFile == null && !string.IsNullOrEmpty(AppRelativeVirtualPath))
                    localResourceFile = TemplateSourceDirectory + "/App_LocalResources/" + Path.GetFileName(AppRelativeVirtualPath);
                return localResourceFile;
            }
            set { localResourceFile = value; }
        }
    }

    public class ModuleSettingsBase : PortalModuleBase
    {
        public virtual void LoadSettings() { }

        public virtual void UpdateSettings() { }
    }
}
