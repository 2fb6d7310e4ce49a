/*
 * The users of the portal, with their names and pictures, for the author popup
 * (Resource_AlbumAuthors.aspx) of the album editor.
 */
using System;
using DotNetNuke.Entities.Users;

namespace NorteNor.Modules.PhotoAlbums
{
  public partial class Resource_AlbumAuthors : basePortalModule
  {
    protected void Page_Load(object sender, EventArgs e)
    {
      RepeaterUsers.DataSource = UserController.GetUsers(PortalId);
      RepeaterUsers.DataBind();
    }
  }
}
