namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Dashboard_EffectInstall
    {
        protected global::System.Web.UI.WebControls.FileUpload fuThemeFile;
        protected global::System.Web.UI.WebControls.Button cmdUpdate;
        protected global::System.Web.UI.WebControls.Button cmdCancel;
    }
}
