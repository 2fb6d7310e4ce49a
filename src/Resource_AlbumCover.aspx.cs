/*
 * The popup of the album editor that chooses a picture of the media library (Resource_AlbumCover.aspx):
 * after the author check the page lists the pictures, page by page, from the service (Token=picturelist)
 * and reads the one clicked from it (Token=pictureitem). Without Insert it becomes the editor's cover;
 * with Insert=true it is put into the editor's content box.
 */
using System;
using System.Web;

namespace NorteNor.Modules.PhotoAlbums
{
  public partial class Resource_AlbumCover : BasePage
  {
    public bool Insert = WebHelper.GetStringParam(HttpContext.Current.Request, "Insert", "") == "true";

    public string ServiceUrl
    {
      get { return string.Format("{0}Resource_Service.aspx?PortalId={1}&TabId={2}&ModuleId={3}&language={4}", ModulePath, PortalId, TabId, ModuleId, HttpUtility.UrlEncode(language)); }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
      VerificationAuthor();
    }
  }
}
