/*
 * The popup page that adds pictures of the media library to an album (Resource_GalleryImage.aspx):
 * after the author check it loads the Resource_GalleryImage.ascx list into its place holder, on
 * every request so that the list's buttons post back to it.
 */
using System;
using System.Web.UI.WebControls;

namespace NorteNor.Modules.PhotoAlbums
{
  public partial class Resource_GalleryImage1 : BasePage
  {
    protected void Page_Load(object sender, EventArgs e)
    {
      VerificationAuthor();
      LoadModule("Resource_GalleryImage.ascx", ref phGalleryImage);
    }
  }
}
