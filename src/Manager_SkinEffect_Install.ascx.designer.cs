namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_SkinEffect_Install
    {
        protected global::System.Web.UI.WebControls.FileUpload fuThemeFile;
        protected global::System.Web.UI.WebControls.Button cmdUpdate;
        protected global::System.Web.UI.WebControls.Button cmdCancel;
    }
}
