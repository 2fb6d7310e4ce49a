/*
 * Hosts the photo-sort control inside a tabbed page. The page first calls VerificationAuthor, then
 * marks the sort tab as active and loads Resource_GallerySort.ascx into phGallerySort on every
 * request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace NorteNor.Modules.PhotoAlbums
{
  public partial class Resource_GallerySort1 : BasePage
  {
    public string Display = WebHelper.GetStringParam(HttpContext.Current.Request, "Display", "list");
    public int AlbumID = WebHelper.GetIntParam(HttpContext.Current.Request, "AlbumID", 0);
    protected void Page_Load(object sender, EventArgs e)
    {
      VerificationAuthor();
      if (!IsPostBack)
      {
        // Set only on first load, because the HyperLink keeps NavigateUrl in view state across
        // postbacks.
        this.hlNavigation_sort.NavigateUrl = string.Format("{0}Resource_GallerySort.aspx?PortalId={1}&TabId={2}&ModuleId={3}&language={4}&AlbumID={5}&Display=sort", ModulePath, PortalId, TabId, ModuleId, language,AlbumID);
      }
      panel_tab3_example3.CssClass = "tab-pane in active";
      liNavigation_sort.Attributes.Add("class", "active");
      // Loaded on postbacks as well, so the sort control's cmdUpdate click event can fire.
      LoadModule("Resource_GallerySort.ascx", ref phGallerySort);
    }
  }
}
