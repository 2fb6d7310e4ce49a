namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Option_Comment
    {
        protected global::System.Web.UI.WebControls.RadioButtonList rblEnabledComment;
        protected global::System.Web.UI.WebControls.RadioButtonList rblLoginComment;
        protected global::System.Web.UI.WebControls.RadioButtonList rblCommentNotification;
        protected global::System.Web.UI.WebControls.TextBox txtNumberComments;
        protected global::System.Web.UI.WebControls.DropDownList ddlCommentInitialstate;
        protected global::System.Web.UI.WebControls.RadioButtonList rblEnabledAnti_spamServices;
        protected global::System.Web.UI.WebControls.Panel FilterServicesPanel;
        protected global::System.Web.UI.WebControls.TextBox txtApiKey;
        protected global::System.Web.UI.WebControls.Panel palAkismetFilterApiKey;
        protected global::System.Web.UI.WebControls.TextBox txtSiteURL;
        protected global::System.Web.UI.WebControls.GridView gvFilterServices;
        protected global::System.Web.UI.WebControls.Button cmdUpdate;
        protected global::System.Web.UI.WebControls.Button cmdCancel;
    }
}
