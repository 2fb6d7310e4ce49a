/*
 * Stand-in for the DotNetNuke host program (not the real DotNetNuke): the site it would keep in its
 * database (portal, tabs, desktop modules, modules, users, portal files) is read from the host's site
 * definition, an XML file named by the appSetting "SiteDefinition"; module and tab-module settings are
 * stored in the database of connection string "SiteSqlServer" (a SQLite file here).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Entities.Users;
using DotNetNuke.Security.Permissions;
using Mono.Data.Sqlite;

namespace DotNetNuke
{
    internal static class SiteData
    {
        private static XElement site;

        /// <summary>Physical path of a "~/..." or "/..." path of the web root (the application is at "/").</summary>
        internal static string MapPath(string path)
        {
            return Path.Combine(HttpRuntime.AppDomainAppPath, path.TrimStart('~', '/'));
        }

        internal static XElement Site
        {
            get
            {
                if (site == null)
                    site = XElement.Load(MapPath(ConfigurationManager.AppSettings["SiteDefinition"] ?? "~/site.xml"));
                return site;
            }
        }

        private static int Int(XElement e, string name, int empty = -1)
        {
            string value = (string)e.Attribute(name);
            return string.IsNullOrEmpty(value) ? empty : int.Parse(value);
        }

        private static XElement PortalElement(int portalId)
        {
            return Site.Elements("portal").FirstOrDefault(e => Int(e, "id") == portalId);
        }

        /// <summary>Id of the site's first portal (the host has one).</summary>
        internal static int FirstPortalId
        {
            get { return Int(Site.Elements("portal").First(), "id"); }
        }

        internal static PortalSettings Portal(int portalId)
        {
            XElement p = PortalElement(portalId);
            if (p == null) return null;
            PortalSettings ps = new PortalSettings();
            ps.PortalId = portalId;
            ps.PortalName = (string)p.Attribute("name");
            ps.HomeDirectory = (string)p.Attribute("home");
            ps.DefaultLanguage = (string)p.Attribute("defaultLanguage") ?? "en-US";
            ps.SuperTabId = Int(p, "superTab");
            return ps;
        }

        /// <summary>The portal's disk quota in bytes (attribute quota, in megabytes); 0 when it has none.</summary>
        internal static long Quota(int portalId)
        {
            XElement p = PortalElement(portalId);
            return p == null ? 0 : Math.Max(0, Int(p, "quota", 0)) * 1024L * 1024L;
        }

        internal static IEnumerable<TabInfo> Tabs()
        {
            return Site.Elements("tab").Select(e => new TabInfo
            {
                TabID = Int(e, "id"),
                PortalID = Int(e, "portal", 0),
                ParentId = Int(e, "parent"),
                TabName = (string)e.Attribute("name"),
                IsDeleted = (bool?)e.Attribute("deleted") ?? false
            });
        }

        internal static DesktopModuleInfo DesktopModule(Func<XElement, bool> match)
        {
            XElement d = Site.Elements("desktopModule").FirstOrDefault(match);
            if (d == null) return null;
            return new DesktopModuleInfo
            {
                DesktopModuleID = Int(d, "id"),
                ModuleName = (string)d.Attribute("name"),
                FolderName = (string)d.Attribute("folder"),
                Version = (string)d.Attribute("version")
            };
        }

        internal static IEnumerable<ModuleInfo> Modules()
        {
            foreach (XElement e in Site.Elements("module"))
            {
                DesktopModuleInfo desktop = DesktopModule(d => Int(d, "id") == Int(e, "desktopModule"));
                TabInfo tab = Tabs().First(t => t.TabID == Int(e, "tab"));
                ModuleInfo module = new ModuleInfo
                {
                    ModuleID = Int(e, "id"),
                    TabID = tab.TabID,
                    TabModuleID = Int(e, "id"),
                    PortalID = tab.PortalID,
                    DesktopModuleID = desktop.DesktopModuleID,
                    ModuleName = desktop.ModuleName,
                    Version = desktop.Version,
                    ModuleDefinition = (string)e.Attribute("definition") ?? desktop.ModuleName,
                    ModuleTitle = (string)e.Attribute("title"),
                    AuthorizedEditRoles = (string)e.Attribute("editRoles") ?? "",
                    IsDeleted = (bool?)e.Attribute("deleted") ?? false
                };
                // the module's permissions: edit rights for each of its edit roles
                module.ModulePermissions = new ModulePermissionCollection();
                foreach (string role in module.AuthorizedEditRoles.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    module.ModulePermissions.Add(new PermissionInfoBase { PermissionKey = "EDIT", RoleName = role, AllowAccess = true });
                yield return module;
            }
        }

        internal static IEnumerable<UserInfo> Users()
        {
            return Site.Elements("user").Select(e => new UserInfo
            {
                UserID = Int(e, "id"),
                PortalID = Int(e, "portal", 0),
                Username = (string)e.Attribute("username"),
                DisplayName = (string)e.Attribute("displayName"),
                FirstName = (string)e.Attribute("firstName"),
                LastName = (string)e.Attribute("lastName"),
                Email = (string)e.Attribute("email"),
                IsSuperUser = (bool?)e.Attribute("superUser") ?? false,
                Roles = ((string)e.Attribute("roles") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries),
                // profile properties (Biography, Photo, ...) are the user's attributes
                Profile = new UserProfile(e.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value, StringComparer.OrdinalIgnoreCase))
            });
        }

        /// <summary>The portal's file table: file elements naming a file of the portal's home folder by its path there.</summary>
        internal static IEnumerable<DotNetNuke.Services.FileSystem.FileInfo> Files()
        {
            return Site.Elements("file").Select(e =>
            {
                string path = ((string)e.Attribute("path") ?? "").Replace('\\', '/').TrimStart('/');
                int slash = path.LastIndexOf('/');
                return new DotNetNuke.Services.FileSystem.FileInfo
                {
                    FileId = Int(e, "id"),
                    PortalId = Int(e, "portal", 0),
                    Folder = path.Substring(0, slash + 1),
                    FileName = path.Substring(slash + 1)
                };
            });
        }

        #region settings store

        private static bool created;

        /// <summary>Goes up by one with every settings write, so readers know when their copy is old.</summary>
        internal static int SettingsVersion;

        private static SqliteConnection Open()
        {
            ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings["SiteSqlServer"];
            SqliteConnection conn = new SqliteConnection(cs.ConnectionString);
            conn.Open();
            if (!created)
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS ModuleSettings (ModuleID INTEGER NOT NULL, SettingName TEXT NOT NULL, SettingValue TEXT, PRIMARY KEY (ModuleID, SettingName));"
                    + "CREATE TABLE IF NOT EXISTS TabModuleSettings (TabModuleID INTEGER NOT NULL, SettingName TEXT NOT NULL, SettingValue TEXT, PRIMARY KEY (TabModuleID, SettingName));";
                cmd.ExecuteNonQuery();
                created = true;
            }
            return conn;
        }

        internal static Hashtable ReadSettings(string table, string key, int id)
        {
            Hashtable settings = new Hashtable();
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = string.Format("SELECT SettingName, SettingValue FROM {0} WHERE {1} = @id", table, key);
                cmd.Parameters.AddWithValue("@id", id);
                using (SqliteDataReader reader = cmd.ExecuteReader())
                    while (reader.Read())
                        settings[reader.GetString(0)] = reader.IsDBNull(1) ? "" : reader.GetString(1);
            }
            return settings;
        }

        internal static void WriteSetting(string table, string key, int id, string name, string value)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = string.Format("INSERT OR REPLACE INTO {0} ({1}, SettingName, SettingValue) VALUES (@id, @name, @value)", table, key);
                cmd.Parameters.AddWithValue("@id", id);
                cmd.Parameters.AddWithValue("@name", name);
                cmd.Parameters.AddWithValue("@value", value);
                cmd.ExecuteNonQuery();
                System.Threading.Interlocked.Increment(ref SettingsVersion);
            }
        }

        #endregion

        /// <summary>The current request's value put there by the host, else null.</summary>
        internal static object Item(string key)
        {
            return HttpContext.Current != null ? HttpContext.Current.Items[key] : null;
        }

        /// <summary>
        /// For a request the host page did not set up (a page of the module opened directly), what the host
        /// does for every request: the site's portal with the tab of ?tabid= (else its first tab), and the
        /// user of the sign-in cookie (else anonymous). Kept in the request's items.
        /// </summary>
        internal static void SetUpRequest()
        {
            HttpContext context = HttpContext.Current;
            if (context == null || (context.Items["PortalSettings"] is PortalSettings && context.Items["UserInfo"] is UserInfo)) return;
            try { if (context.Request == null) return; }
            catch (HttpException) { return; } // no request here (application start)
            if (!(context.Items["PortalSettings"] is PortalSettings))
            {
                int portalId = FirstPortalId, tabId;
                if (!int.TryParse(context.Request.QueryString["tabid"], out tabId)) tabId = -1;
                PortalSettings portal = new PortalSettings(tabId, new PortalAliasInfo { PortalID = portalId, HTTPAlias = context.Request.Url.Authority });
                if (portal.ActiveTab == null || portal.ActiveTab.PortalID != portalId)
                    portal.ActiveTab = Tabs().FirstOrDefault(t => t.PortalID == portalId);
                context.Items["PortalSettings"] = portal;
            }
            if (!(context.Items["UserInfo"] is UserInfo))
            {
                HttpCookie cookie = context.Request.Cookies["signin"];
                int portalId = ((PortalSettings)context.Items["PortalSettings"]).PortalId;
                context.Items["UserInfo"] = Users().FirstOrDefault(u => cookie != null && cookie.Value != ""
                    && u.Username == cookie.Value && (u.PortalID == portalId || u.IsSuperUser)) ?? new UserInfo();
            }
        }
    }
}
