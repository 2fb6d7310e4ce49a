/*
 * Settings editor with one field, the dashboard display size: it is loaded into the text box on
 * the first request ("0" if unset) and saved back by UpdateSettings.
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
    public partial class Manager_DashBoardOptionDisplaySize : baseModuleSettings
    {
        private void BindDataToPage ()
        {
            this.txtDisplaySize.Text       = Settings[ "PhotoAlbums_DashBoard_DisplaySize" ] != null ? Convert.ToString( Settings[ "PhotoAlbums_DashBoard_DisplaySize" ] ) : "0";
        }
        override public void LoadSettings ()
        {
            try {
                // Loading only on the first request keeps the user's typed value across the
                // postback, so UpdateSettings saves that value.
                if( !IsPostBack ) {
                    BindDataToPage();
                }
            }
            catch( Exception exc ) {
                ProcessModuleLoadException( exc );
            }
        }
        override public void UpdateSettings ()
        {
            try {
                ModuleController controller = new ModuleController();


                // The text is stored as entered, with no conversion, under the same key used by
                // the other dashboard option editors.
                controller.UpdateModuleSetting( ModuleId, "PhotoAlbums_DashBoard_DisplaySize", this.txtDisplaySize.Text );
            }
            catch( Exception exc ) {
                ProcessModuleLoadException( exc );
            }
        }
    }
}
