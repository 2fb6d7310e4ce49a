/*
 * The popup of the album editor that chooses the album's author (Resource_AlbumAuthors.aspx): after
 * the author check it loads the Resource_AlbumAuthors.ascx list of the portal's users.
 */
using System;

namespace NorteNor.Modules.PhotoAlbums
{
  public partial class Resource_AlbumAuthors1 : BasePage
  {
    protected void Page_Load(object sender, EventArgs e)
    {
      VerificationAuthor();
      LoadModule("Resource_AlbumAuthors.ascx", ref phAlbumAuthors);
    }
  }
}
