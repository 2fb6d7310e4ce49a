/*
 * Imports an uploaded zip as a theme of the currently active skin effect. The zip's file name,
 * minus ".zip", becomes a folder under the effect's Themes directory, and the archive is extracted
 * there. The page then redirects to the effect install view.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using NorteNor.Modules.License2;
using NorteNor.Modules.License2.Business;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Users;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Security;
using DotNetNuke.Security.Roles;
using DotNetNuke.UI.Skins;
using DotNetNuke.UI.Skins.Controls;

using DotNetNuke.Framework;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users.Membership;
using DotNetNuke.Services.Mail;
using DotNetNuke.Common;
using DotNetNuke.Services.Localization;
using DotNetNuke.UI.WebControls;
using System.Web;
using DotNetNuke.Services.FileSystem;
using DotNetNuke.Entities.Host;
using DotNetNuke.Common.Lists;
using DotNetNuke.Services.Tokens;
using DotNetNuke.Web.UI.WebControls;

using Microsoft.VisualBasic;
namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Manager_SkinEffect_Install 的摘要说明
    /// </summary>
    public partial class Manager_SkinEffect_Install : basePortalModule
    {
        MessageTips mTips = new MessageTips();

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                   
                }
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        protected void cmdUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                ZipHelper zh = new ZipHelper();

                string msg = string.Empty;
                System.Web.HttpPostedFile file = fuThemeFile.PostedFile;
                // Replace removes every ".zip" in the name, not only the extension, so
                // "my.zipper.zip" becomes "myper".
                string filename = fuThemeFile.FileName.Replace(".zip", "");

                string path = Server.MapPath(string.Format("{0}SkinEffects/{1}/Themes/{2}/", ModulePath, Settings_SkinEffectName, filename));
                DirectoryInfo dir = new DirectoryInfo(path);
                if (!dir.Exists) dir.Create();

                // Extracts the uploaded stream straight into the theme folder. The msg text filled
                // by the call is not read afterwards.
                zh.UnZipDir(file.InputStream, dir.FullName, string.Empty, ref msg);

                mTips.LoadMessage("ImportThemeSuccess", EnumTips.Success, this, filename);
                // Passing false lets the request finish, so the success tip loaded above is still
                // part of this response.
                Response.Redirect(xUrl("Effect_Install"), false);
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        protected void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Response.Redirect(xUrl("Effect_Options"), false);
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }


    }
}
