// The controls of Manager_Comment.ascx that the comment editor uses.
namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Comment
    {
        protected global::System.Web.UI.WebControls.TextBox txtTitle;

        protected global::System.Web.UI.WebControls.TextBox txtContentText;

        protected global::System.Web.UI.WebControls.TextBox txtUserName;

        protected global::System.Web.UI.WebControls.TextBox txtEmail;

        protected global::System.Web.UI.WebControls.TextBox txtWebSite;

        protected global::System.Web.UI.WebControls.DropDownList ddlStatus;

        protected global::System.Web.UI.WebControls.Button cmdUpdate;

        protected global::System.Web.UI.WebControls.Button cmdCancel;
    }
}
