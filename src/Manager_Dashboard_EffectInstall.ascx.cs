/*
 * Upload page that installs a theme for the current effect from a zip file. cmdUpdate_Click
 * unpacks the upload into the effect's Themes folder, under a directory named after the zip. It
 * then shows a success message and redirects to the install view. Cancel returns to the effect
 * options view.
 */
namespace NorteNor.Modules.PhotoAlbums
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using DotNetNuke.Entities.Modules;
    using DotNetNuke.Services.Exceptions;
    using DotNetNuke.Entities.Portals;
    using System.IO;
    using ICSharpCode.SharpZipLib.Zip;

    public partial class Manager_Dashboard_EffectInstall : basePortalModule
    {
        private MessageTips mTips = new MessageTips();

        #region UI event
        protected void Page_Load ( object sender, EventArgs e )
        {
            try {
                if( !IsPostBack ) {


                }
            }
            catch( Exception exc ) {
                ProcessModuleLoadException( exc );
            }
        }

        protected void cmdUpdate_Click ( object sender, EventArgs e )
        {
            try {
                // When no file is chosen the click does nothing, and no message is shown.
                if (!this.fuThemeFile.HasFile)
                    return;
                ZipHelper zh = new ZipHelper();
                String msg = String.Empty;
                HttpPostedFile hpf = this.fuThemeFile.PostedFile;
                // For example, Dark.zip under effect Slider extracts into ModulePath +
                // "Effects/Slider/Themes/Dark/", and the folder is created if absent. Only the
                // lowercase text ".zip" is removed.
                string strdirname = this.fuThemeFile.FileName.Replace(".zip","");
                string path = Server.MapPath(String.Format("{0}Effects/{1}/Themes/{2}/", ModulePath, Settings_EffectName, strdirname));
                DirectoryInfo dir = new DirectoryInfo(path);
                if (!dir.Exists)
                    dir.Create();
                zh.UnZipDir(hpf.InputStream, dir.FullName, "", ref msg);

                mTips.LoadMessage("ImportThemeSuccess", EnumTips.Success, this, strdirname);
                // The redirect reloads the install view as a fresh request after the import.
                Response.Redirect(xUrl("Effect_Install"), false);
            }
            catch( Exception exc ) {
                ProcessModuleLoadException( exc );
            }
        }

        protected void cmdCancel_Click ( object sender, EventArgs e )
        {
            try {
                Response.Redirect(xUrl("Effect_Options"), false);
            }
            catch( Exception exc ) {
                ProcessModuleLoadException( exc );
            }
        }
        #endregion
    }
}
