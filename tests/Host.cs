using System;
using System.IO;
using System.Net;
using System.Web;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace NorteNor.Modules.PhotoAlbums.Tests
{
    /// <summary>
    /// The tests' copy of the example host (tests/bin/host, served by tests/run.sh on port 8090): its web root,
    /// site and database, shared by the requests made here and those made over HTTP.
    /// </summary>
    internal static class Host
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "host")) + "/";
        public const string Url = "http://127.0.0.1:8090/";

        static Host()
        {
            AppDomain.CurrentDomain.SetData("DataDirectory", Root + "App_Data");
            AppDomain.CurrentDomain.SetData(".appPath", Root);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
        }

        /// <summary>Starts a request for a module as the host page does, signed in as the user (0: anonymous).</summary>
        public static ModuleInfo Request(int moduleId, int userId)
        {
            ModuleInfo module = new ModuleController().GetModule(moduleId);
            int tabId = module.TabID;
            HttpContext.Current = new HttpContext(new HttpRequest("Default.aspx", "http://localhost/Default.aspx", "tabid=" + tabId), new HttpResponse(TextWriter.Null));
            HttpContext.Current.Items["UserInfo"] = UserController.GetUserById(0, userId) ?? new UserInfo();
            HttpContext.Current.Items["PortalSettings"] = new PortalSettings(tabId, new PortalAliasInfo { PortalID = 0, HTTPAlias = "localhost" });
            return module;
        }

        /// <summary>A page of the served host, as the user of that name sees it ("" for anonymous).</summary>
        public static string Get(string pathAndQuery, string user)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = System.Text.Encoding.UTF8;
                client.Headers[HttpRequestHeader.Cookie] = "signin=" + user;
                return client.DownloadString(Url + pathAndQuery);
            }
        }
    }
}
