namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Library
    {
        protected global::System.Web.UI.WebControls.HyperLink hlAddNewLink;

        protected global::System.Web.UI.WebControls.HyperLink hlSynchronizeFiles;

        protected global::System.Web.UI.WebControls.HyperLink hlFileMateAll;

        protected global::System.Web.UI.WebControls.HyperLink hlFileMateImage;

        protected global::System.Web.UI.WebControls.HyperLink hlFileMateZip;

        protected global::System.Web.UI.WebControls.HyperLink hlFileMateVideo;

        protected global::System.Web.UI.WebControls.HyperLink hlFileMateDoc;

        protected global::System.Web.UI.WebControls.TextBox txtSearch;

        protected global::System.Web.UI.WebControls.LinkButton btnSearch;

        protected global::System.Web.UI.WebControls.DropDownList ddlStatus;

        protected global::System.Web.UI.WebControls.Button btnApply;

        protected global::System.Web.UI.WebControls.Label lblRecordCount;

        protected global::System.Web.UI.WebControls.GridView gvCommentList;
    }
}
