namespace NorteNor.Modules.PhotoAlbums
{
  public partial class Resource_GalleryImage1
  {
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.PlaceHolder phGalleryImage;
  }
}
