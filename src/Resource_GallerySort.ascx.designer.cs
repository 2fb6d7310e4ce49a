namespace NorteNor.Modules.PhotoAlbums
{
  public partial class Resource_GallerySort
  {
    protected global::System.Web.UI.WebControls.Repeater RepeaterFields;
    protected global::System.Web.UI.WebControls.HiddenField nestable_output;
    protected global::System.Web.UI.WebControls.Button cmdUpdate;
    protected global::System.Web.UI.WebControls.HyperLink cmdCancel;
  }
}
