namespace NorteNor.Modules.PhotoAlbums
{
  public partial class Resource_AlbumAuthors
  {
    protected global::System.Web.UI.WebControls.Repeater RepeaterUsers;
  }
}
