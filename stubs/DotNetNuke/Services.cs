/*
 * Stand-in for the DotNetNuke host program's services (not the real DotNetNuke): URLs in the form
 * the host page reads (friendly URLs are off), file downloads, the portal's files, .resx look-ups,
 * role and permission checks, search entries and error display.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Entities.Users;

namespace DotNetNuke.Common
{
    public static class Globals
    {
        /// <summary>The current tab's URL.</summary>
        public static string NavigateURL()
        {
            return NavigateURL("");
        }

        /// <summary>The current tab's URL with a control key and parameters.</summary>
        public static string NavigateURL(string controlKey, params string[] additionalParameters)
        {
            return NavigateURL(Entities.Portals.PortalController.GetCurrentPortalSettings().ActiveTab.TabID, controlKey, additionalParameters);
        }

        public static string NavigateURL(int tabID)
        {
            return NavigateURL(tabID, "");
        }

        /// <summary>The host page's URL for a tab, a control key and "name=value" parameters.</summary>
        public static string NavigateURL(int tabID, string controlKey, params string[] additionalParameters)
        {
            string url = VirtualPathUtility.ToAbsolute("~/Default.aspx") + "?tabid=" + tabID;
            if (!string.IsNullOrEmpty(controlKey))
                url += "&ctl=" + HttpUtility.UrlEncode(controlKey);
            foreach (string parameter in additionalParameters ?? new string[0])
                if (!string.IsNullOrEmpty(parameter))
                    url += "&" + parameter;
            return url;
        }

        /// <summary>The same URL for a portal given outside a request (the host has one page for all portals).</summary>
        public static string NavigateURL(int tabID, PortalSettings settings, string controlKey, params string[] additionalParameters)
        {
            return NavigateURL(tabID, controlKey, additionalParameters);
        }

        public static string NavigateURL(int tabID, bool isSuperTab, PortalSettings settings, string controlKey, params string[] additionalParameters)
        {
            return NavigateURL(tabID, controlKey, additionalParameters);
        }

        /// <summary>
        /// Friendly URLs are off in this host: the page's path ("~/default.aspx?tabid=..&amp;x=y") as the host
        /// page's URL ("/Default.aspx?tabid=..&amp;x=y"); the tab and page name are not used.
        /// </summary>
        public static string FriendlyUrl(TabInfo tab, string path, string pageName)
        {
            if (string.IsNullOrEmpty(path)) return path;
            int query = path.IndexOf('?');
            string file = query < 0 ? path : path.Substring(0, query);
            string rest = query < 0 ? "" : path.Substring(query);
            if (string.Equals(file, "~/default.aspx", StringComparison.OrdinalIgnoreCase))
                file = "~/Default.aspx";
            return (file.StartsWith("~") ? VirtualPathUtility.ToAbsolute(file) : file) + rest;
        }

        /// <summary>The sign-in page: the host page, where one chooses the user, on the current tab.</summary>
        public static string LoginURL(string returnURL, bool @override)
        {
            return NavigateURL("", string.IsNullOrEmpty(returnURL) ? "" : "returnurl=" + returnURL);
        }

        /// <summary>
        /// The URL of a link: "fileid=N" gives the current portal's file, "tabid=N" (or a number) the tab's
        /// page, anything else is the URL itself ("~/" resolved). Unknown files give "".
        /// </summary>
        public static string LinkClick(string Link, int TabID, int ModuleID)
        {
            if (string.IsNullOrEmpty(Link)) return "";
            int id;
            if (Link.StartsWith("fileid=", StringComparison.OrdinalIgnoreCase) && int.TryParse(Link.Substring(7), out id))
            {
                PortalSettings portal = PortalController.GetCurrentPortalSettings();
                if (portal == null) return "";
                DotNetNuke.Services.FileSystem.FileInfo file = new DotNetNuke.Services.FileSystem.FileController().GetFileById(id, portal.PortalId);
                return file == null ? "" : portal.HomeDirectory + file.Folder + file.FileName;
            }
            if (Link.StartsWith("tabid=", StringComparison.OrdinalIgnoreCase) && int.TryParse(Link.Substring(6), out id))
                return NavigateURL(id);
            if (int.TryParse(Link, out id))
                return NavigateURL(id);
            return Link.StartsWith("~/") ? VirtualPathUtility.ToAbsolute(Link) : Link;
        }

        /// <summary>The URL with "http://" in front, unless it has a scheme already.</summary>
        public static string AddHTTP(string strURL)
        {
            if (string.IsNullOrEmpty(strURL) || strURL.Contains("://") || strURL.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
                return strURL;
            return "http://" + strURL;
        }
    }
}

namespace DotNetNuke.Common.Utilities
{
    public static class Null
    {
        public const int NullInteger = -1;
        public const string NullString = "";
    }

    public class FileSystemUtils
    {
        /// <summary>Sends the file to the browser as a download and ends the response.</summary>
        public static void DownloadFile(string FileLoc)
        {
            FileInfo file = new FileInfo(FileLoc);
            if (!file.Exists) throw new FileNotFoundException("No such file to download.", FileLoc);
            HttpResponse response = HttpContext.Current.Response;
            response.ClearContent();
            response.ClearHeaders();
            response.AppendHeader("Content-Disposition", "attachment; filename=\"" + HttpUtility.UrlPathEncode(file.Name) + "\"");
            response.AppendHeader("Content-Length", file.Length.ToString());
            response.ContentType = GetContentType(file.Extension);
            WriteFile(file.FullName);
            response.Flush();
            response.End();
        }

        /// <summary>The MIME type of a file extension (with or without its dot); application/octet-stream when unknown.</summary>
        public static string GetContentType(string extension)
        {
            return MimeMapping.GetMimeMapping("file." + (extension ?? "").TrimStart('.'));
        }

        /// <summary>Writes the file's bytes to the current response.</summary>
        public static void WriteFile(string strFileName)
        {
            using (FileStream stream = File.OpenRead(strFileName))
                stream.CopyTo(HttpContext.Current.Response.OutputStream);
        }

        /// <summary>The portal that owns the portal's upload folder: the portal itself.</summary>
        public static int GetFolderPortalId(PortalSettings settings)
        {
            return settings != null ? settings.PortalId : Null.NullInteger;
        }
    }
}

namespace DotNetNuke.Security
{
    public class PortalSecurity
    {
        /// <summary>True when the current user is a super user or holds one of the ';'-separated roles.</summary>
        public static bool IsInRoles(string roles)
        {
            UserInfo user = UserController.GetCurrentUserInfo();
            foreach (string role in (roles ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (role == "All Users" || (role == "Unauthenticated Users" && user.UserID < 0) || user.IsInRole(role))
                    return true;
            }
            return user.IsSuperUser;
        }
    }

    public enum SecurityAccessLevel
    {
        View = 0,
        Edit = 1,
        Admin = 2,
        Host = 3
    }
}

namespace DotNetNuke.Security.Permissions
{
    /// <summary>A permission row: a role's (UserID -1) or a user's.</summary>
    public class PermissionInfoBase
    {
        public PermissionInfoBase() { UserID = -1; }

        public string PermissionKey { get; set; }
        public bool AllowAccess { get; set; }
        public string RoleName { get; set; }
        public int UserID { get; set; }
        public string Username { get; set; }
    }

    public class ModulePermissionCollection : List<PermissionInfoBase>
    {
    }

    public class ModulePermissionController
    {
        /// <summary>
        /// Whether the current user has the level on the module: anyone may view; editing needs one of the
        /// module's edit roles, Admin the Administrators role, Host a super user (super users pass all).
        /// </summary>
        public static bool HasModuleAccess(SecurityAccessLevel accessLevel, string permissionKey, ModuleInfo moduleConfiguration)
        {
            UserInfo user = UserController.GetCurrentUserInfo();
            if (user.IsSuperUser) return true;
            switch (accessLevel)
            {
                case SecurityAccessLevel.View: return true;
                case SecurityAccessLevel.Edit: return moduleConfiguration != null && PortalSecurity.IsInRoles(moduleConfiguration.AuthorizedEditRoles);
                case SecurityAccessLevel.Admin: return user.IsInRole("Administrators");
                default: return false;
            }
        }
    }
}

namespace DotNetNuke.Services.FileSystem
{
    public class FileInfo
    {
        public int FileId { get; set; }
        public int PortalId { get; set; }
        /// <summary>Folder in the portal's home folder, "" or ending with "/".</summary>
        public string Folder { get; set; }
        public string FileName { get; set; }
    }

    public class FileController
    {
        /// <summary>The portal's file of the id (site definition's file elements); null when none.</summary>
        public FileInfo GetFileById(int FileId, int PortalId)
        {
            return SiteData.Files().FirstOrDefault(f => f.FileId == FileId && f.PortalId == PortalId);
        }
    }
}

namespace DotNetNuke.Services.Search
{
    public class SearchItemInfo
    {
        public SearchItemInfo() { }

        public SearchItemInfo(string Title, string Description, int Author, DateTime PubDate, int ModuleID, string SearchKey, string Content, string Guid)
        {
            this.Title = Title;
            this.Description = Description;
            this.Author = Author;
            this.PubDate = PubDate;
            this.ModuleId = ModuleID;
            this.SearchKey = SearchKey;
            this.Content = Content;
            this.GUID = Guid;
        }

        public string Title { get; set; }
        public string Description { get; set; }
        public int Author { get; set; }
        public DateTime PubDate { get; set; }
        public int ModuleId { get; set; }
        public string SearchKey { get; set; }
        public string Content { get; set; }
        public string GUID { get; set; }
    }

    public class SearchItemInfoCollection : System.Collections.CollectionBase
    {
        public SearchItemInfo this[int index]
        {
            get { return (SearchItemInfo)List[index]; }
        }

        public int Add(SearchItemInfo value)
        {
            return List.Add(value);
        }
    }
}

namespace DotNetNuke.UI.Utilities
{
    public static class ClientAPI
    {
        /// <summary>Pressing the key in objControl clicks objPostbackControl.</summary>
        public static void RegisterKeyCapture(Control objControl, Control objPostbackControl, int intKeyAscii)
        {
            var target = objControl as System.Web.UI.WebControls.WebControl;
            if (target != null)
                target.Attributes["onkeydown"] = string.Format("if(event.keyCode=={0}){{document.getElementById('{1}').click();return false;}}", intKeyAscii, objPostbackControl.ClientID);
        }
    }
}

namespace DotNetNuke.Services.Exceptions
{
    public static class Exceptions
    {
        /// <summary>Logs the error and shows it in place of the control; outside a request it is thrown.</summary>
        public static void ProcessModuleLoadException(Control ctrl, Exception exc)
        {
            if (HttpContext.Current == null)
                throw new InvalidOperationException(exc.Message, exc);
            Console.Error.WriteLine(exc);
            ctrl.Controls.AddAt(0, new LiteralControl("<div class=\"dnnFormMessage dnnFormError\">" + HttpUtility.HtmlEncode(exc.Message) + "</div>"));
        }
    }
}

namespace DotNetNuke.Services.Localization
{
    public static class Localization
    {
        private static readonly Dictionary<string, KeyValuePair<DateTime, Dictionary<string, string>>> files =
            new Dictionary<string, KeyValuePair<DateTime, Dictionary<string, string>>>();

        public static string SharedResourceFile
        {
            get { return "~/Resources/SharedResources.resx"; }
        }

        public static string GetString(string key)
        {
            return GetString(key, SharedResourceFile);
        }

        /// <summary>The value of key (or key.Text) in the .resx file; null when either is missing.</summary>
        public static string GetString(string key, string resourceFileRoot)
        {
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(resourceFileRoot)) return null;
            if (!resourceFileRoot.EndsWith(".resx", StringComparison.OrdinalIgnoreCase)) resourceFileRoot += ".resx";
            Dictionary<string, string> values = Read(SiteData.MapPath(resourceFileRoot));
            string value;
            if (values.TryGetValue(key, out value) || (!key.Contains(".") && values.TryGetValue(key + ".Text", out value)))
                return value;
            return null;
        }

        /// <summary>The resource file of a file beside the control: its folder's App_LocalResources.</summary>
        public static string GetResourceFile(Control control, string fileName)
        {
            return control.TemplateSourceDirectory + "/App_LocalResources/" + fileName;
        }

        private static Dictionary<string, string> Read(string path)
        {
            if (!File.Exists(path)) return new Dictionary<string, string>();
            DateTime written = File.GetLastWriteTimeUtc(path);
            lock (files)
            {
                KeyValuePair<DateTime, Dictionary<string, string>> cached;
                if (!files.TryGetValue(path, out cached) || cached.Key != written)
                {
                    Dictionary<string, string> values = XDocument.Load(path).Root.Elements("data")
                        .ToDictionary(d => (string)d.Attribute("name"), d => (string)d.Element("value"));
                    cached = new KeyValuePair<DateTime, Dictionary<string, string>>(written, values);
                    files[path] = cached;
                }
                return cached.Value;
            }
        }
    }
}
