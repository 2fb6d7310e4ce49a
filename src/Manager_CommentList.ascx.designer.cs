namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_CommentList
    {
        protected global::System.Web.UI.WebControls.HyperLink hlLinkCommentSettings;
        protected global::System.Web.UI.WebControls.HyperLink hlAllComments;
        protected global::System.Web.UI.WebControls.HyperLink hlApprovedComment;
        protected global::System.Web.UI.WebControls.HyperLink hlPendingComment;
        protected global::System.Web.UI.WebControls.HyperLink hlSpamComment;
        protected global::System.Web.UI.WebControls.HyperLink hlRecycleBinComment;
        protected global::System.Web.UI.WebControls.TextBox txtSearch;
        protected global::System.Web.UI.WebControls.LinkButton btnSearch;
        protected global::System.Web.UI.WebControls.DropDownList ddlStatus;
        protected global::System.Web.UI.WebControls.Button btnApply;
        protected global::System.Web.UI.WebControls.Label lblRecordCount;
        protected global::System.Web.UI.WebControls.GridView gvCommentList;
    }
}
