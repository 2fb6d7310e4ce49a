using System;
using System.IO;
using System.Web;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;

namespace NorteNor.Modules.PhotoAlbums.Tests
{
    /// <summary>A request of the example host (host/): its web root, site and a new database for the run.</summary>
    internal static class Host
    {
        static Host()
        {
            string data = Path.Combine(Path.GetTempPath(), "PhotoAlbumsTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            AppDomain.CurrentDomain.SetData("DataDirectory", data);
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../host/")));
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
    }
}
