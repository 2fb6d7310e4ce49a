// The controls of Tags.ascx that the tag admin page (Manager_Tags) uses.
namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Tags
    {
        protected global::System.Web.UI.WebControls.TextBox txtName;

        protected global::System.Web.UI.WebControls.TextBox txtContentText;

        protected global::System.Web.UI.WebControls.Button cmdUpdate;

        protected global::System.Web.UI.WebControls.Button cmdCancel;

        protected global::System.Web.UI.WebControls.Button cmdDelete;

        protected global::System.Web.UI.WebControls.TextBox txtSearch;

        protected global::System.Web.UI.WebControls.LinkButton btnSearch;

        protected global::System.Web.UI.WebControls.DropDownList ddlStatus;

        protected global::System.Web.UI.WebControls.Button btnApply;

        protected global::System.Web.UI.WebControls.Label lblRecordCount;

        protected global::System.Web.UI.WebControls.GridView gvArticleList;
    }
}
