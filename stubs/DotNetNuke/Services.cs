/*
 * Stand-in for the DotNetNuke host program's services (not the real DotNetNuke): URLs in the form
 * the host page reads, .resx look-ups, role checks and error display.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;
using DotNetNuke.Entities.Users;

namespace DotNetNuke.Common
{
    public static class Globals
    {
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
    }
}

namespace DotNetNuke.Common.Utilities
{
    public static class Null
    {
        public const int NullInteger = -1;
        public const string NullString = "";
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
}

namespace DotNetNuke.Security.Roles
{
    internal class Placeholder { }
}

namespace DotNetNuke.Services.FileSystem
{
    internal class Placeholder { }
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
            get { return "~/App_GlobalResources/SharedResources.resx"; }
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
