namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Resource_jQueryFileUpload
    {
        protected global::System.Web.UI.WebControls.PlaceHolder phDropzoneUpload;
    }
}
