namespace NorteNor.Modules.PhotoAlbums
{
  public partial class Resource_GallerySort1
  {
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl myTab4;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl liNavigation_sort;
    protected global::System.Web.UI.WebControls.HyperLink hlNavigation_sort;
    protected global::System.Web.UI.WebControls.Panel panel_tab3_example3;
    protected global::System.Web.UI.WebControls.PlaceHolder phGallerySort;
  }
}
