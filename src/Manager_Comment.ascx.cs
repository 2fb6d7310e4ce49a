/*
 * Comment editor (token Comment, opened from the comment list with CommentID): the comment's title,
 * text, name, e-mail, web site and status are saved, the album's count of approved comments follows,
 * and the page returns to the comment list with a message. A comment the list does not show (another
 * module's, or for a non-administrator one on another user's album) is unknown and goes back to the list.
 */
using System;
using System.Web;

namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Comment : basePortalModule
    {
        private MessageTips mTips = new MessageTips();
        public int CommentID = WebHelper.GetIntParam(HttpContext.Current.Request, "CommentID", 0);

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    NorteNor_PhotoAlbums_Comments comment = NorteNor_PhotoAlbums_Comments.FindByKeyForEdit(CommentID);
                    if (!IsInCommentScope(comment))
                    {
                        mTips.LoadMessage("LoadingCommentError", EnumTips.Error, this, "");
                        Response.Redirect(xUrl("Comments"), false);
                        return;
                    }
                    WebHelper.BindList(ddlStatus, typeof(EnumCommentStatus));
                    txtTitle.Text = comment.Title;
                    txtContentText.Text = comment.ContentText;
                    txtUserName.Text = comment.UserName;
                    txtEmail.Text = comment.Email;
                    txtWebSite.Text = comment.WebSite;
                    WebHelper.SelectedListByValue(ddlStatus, comment.Status);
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
                NorteNor_PhotoAlbums_Comments comment = NorteNor_PhotoAlbums_Comments.FindByKeyForEdit(CommentID);
                comment.Title = txtTitle.Text;
                comment.ContentText = txtContentText.Text;
                comment.UserName = txtUserName.Text;
                comment.Email = txtEmail.Text;
                comment.WebSite = txtWebSite.Text;
                comment.Status = Convert.ToInt32(ddlStatus.SelectedValue);
                if (IsInCommentScope(comment) && comment.Update() > 0)
                {
                    NorteNor_PhotoAlbums_Comments.UpdateAlbumCommentCount(comment.AlbumID);
                    mTips.LoadMessage("SaveCommentSuccess", EnumTips.Success, this, comment.Title);
                }
                else
                {
                    mTips.LoadMessage("SaveCommentError", EnumTips.Success, this, comment.Title);
                }
                Response.Redirect(xUrl("Comments"), false);
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        protected void cmdCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(xUrl("Comments"), false);
        }
    }
}
