namespace NorteNor.Modules.PhotoAlbums
{
  public partial class Resource_AlbumAuthors1
  {
    protected global::System.Web.UI.WebControls.PlaceHolder phAlbumAuthors;
  }
}
