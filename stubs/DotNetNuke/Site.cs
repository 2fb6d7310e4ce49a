/*
 * Stand-in for the DotNetNuke host program (not the real DotNetNuke): the site it would keep in its
 * database (portal, tabs, desktop modules, modules, users) is read from the host's site definition,
 * an XML file named by the appSetting "SiteDefinition"; module and tab-module settings are stored in
 * the database of connection string "SiteSqlServer" (a SQLite file here).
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

        internal static PortalSettings Portal(int portalId)
        {
            XElement p = Site.Elements("portal").FirstOrDefault(e => Int(e, "id") == portalId);
            if (p == null) return null;
            PortalSettings ps = new PortalSettings();
            ps.PortalId = portalId;
            ps.PortalName = (string)p.Attribute("name");
            ps.HomeDirectory = (string)p.Attribute("home");
            ps.DefaultLanguage = (string)p.Attribute("defaultLanguage") ?? "en-US";
            ps.SuperTabId = Int(p, "superTab");
            return ps;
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
                Roles = ((string)e.Attribute("roles") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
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
    }
}
