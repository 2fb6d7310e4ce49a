/*
 * Media editor (token AddMedia, opened from the media library with ID): the file's name, title and
 * description are saved and the page returns to the library with a message. A file the library does
 * not show (another portal's, or for a non-administrator another user's) is unknown and goes back to
 * the library.
 */
using System;
using System.Web;

namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_AddMedia : basePortalModule
    {
        private MessageTips mTips = new MessageTips();
        public int MediaID = WebHelper.GetIntParam(HttpContext.Current.Request, "ID", 0);

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    NorteNor_PhotoAlbums_Photo item = NorteNor_PhotoAlbums_Photo.FindByKeyForEdit(MediaID);
                    if (!IsInLibraryScope(item))
                    {
                        mTips.LoadMessage("LoadingMediaLibraryError", EnumTips.Error, this, "");
                        Response.Redirect(xUrl("Library"), false);
                        return;
                    }
                    txtName.Text = item.Name;
                    txtTitle.Text = item.Title;
                    txtDescription.Text = item.Description;
                }
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        protected void cmdUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                NorteNor_PhotoAlbums_Photo item = NorteNor_PhotoAlbums_Photo.FindByKeyForEdit(MediaID);
                item.Name = txtName.Text;
                item.Title = txtTitle.Text;
                item.Description = txtDescription.Text;
                if (IsInLibraryScope(item) && item.Update() > 0)
                {
                    mTips.LoadMessage("SaveMediaLibrarySuccess", EnumTips.Success, this, item.Title);
                }
                else
                {
                    mTips.LoadMessage("SaveMediaLibraryError", EnumTips.Success, this, item.Title);
                }
                Response.Redirect(xUrl("Library"), false);
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        /// <summary>
        /// Whether the library shows the file: one of the portal's, and for a non-administrator only his
        /// own (Manager_Library.IsInLibraryScope)
        /// </summary>
        private bool IsInLibraryScope(NorteNor_PhotoAlbums_Photo item)
        {
            return item.ID > 0 && item.PortalId == PortalId && (IsAdministrator || IsAdmin || item.LastUser == UserId);
        }

        protected void cmdCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(xUrl("Library"), false);
        }
    }
}
