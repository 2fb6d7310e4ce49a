namespace NorteNor.Modules.PhotoAlbums
{
    public partial class License_Top
    {
        protected global::System.Web.UI.WebControls.HyperLink hlVersion;
    }
}
