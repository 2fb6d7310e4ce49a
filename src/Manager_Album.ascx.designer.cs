namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Album
    {
        protected global::System.Web.UI.WebControls.TextBox txtTitle;
        protected global::System.Web.UI.WebControls.TextBox txtSummary;
        protected global::System.Web.UI.WebControls.HyperLink hlAddMedia;
        protected global::System.Web.UI.WebControls.TextBox txtContentText;
        protected global::System.Web.UI.WebControls.HyperLink hlAddAlbums;
        protected global::System.Web.UI.WebControls.Label lblAddAlbums_Messages;
        protected global::System.Web.UI.WebControls.HiddenField hfAddAlbums;
        protected global::System.Web.UI.WebControls.HiddenField nestable_output;
        protected global::System.Web.UI.WebControls.TextBox txtFriendlyUrl;
        protected global::System.Web.UI.WebControls.TextBox txtSearchTitle;
        protected global::System.Web.UI.WebControls.TextBox txtSearchKeywords;
        protected global::System.Web.UI.WebControls.TextBox txtSearchDescription;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divOptions;
        protected global::System.Web.UI.WebControls.Repeater RepeaterGroup;
        protected global::System.Web.UI.WebControls.Button cmdSaveDraft;
        protected global::System.Web.UI.WebControls.HyperLink hlPreview;
        protected global::System.Web.UI.WebControls.Label liAlbumStatus;
        protected global::System.Web.UI.WebControls.DropDownList ddlAlbumStatus;
        protected global::System.Web.UI.WebControls.DropDownList ddlStatusByUser;
        protected global::System.Web.UI.WebControls.Label liPublishDateTime;
        protected global::System.Web.UI.WebControls.TextBox txtPublishDate;
        protected global::System.Web.UI.WebControls.TextBox txtPublishTime;
        protected global::System.Web.UI.WebControls.Label liDisableDateTime;
        protected global::System.Web.UI.WebControls.TextBox txtDisableDate;
        protected global::System.Web.UI.WebControls.TextBox txtDisableTime;
        protected global::System.Web.UI.WebControls.Button cmdDelete;
        protected global::System.Web.UI.WebControls.Button cmdPublish;
        protected global::System.Web.UI.WebControls.Button cmdCancel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAlbumAuthor;
        protected global::System.Web.UI.WebControls.HiddenField hfAlbumAuthor;
        protected global::System.Web.UI.WebControls.Image imgAlbumAuthor;
        protected global::System.Web.UI.WebControls.Label lbAlbumAuthor;
        protected global::System.Web.UI.WebControls.HyperLink hlAlbumAuthor;
        protected global::System.Web.UI.WebControls.Literal liCategory;
        protected global::System.Web.UI.WebControls.HyperLink hlAddCategory;
        protected global::System.Web.UI.WebControls.CheckBoxList cblCategory;
        protected global::System.Web.UI.WebControls.TextBox txtTags;
        protected global::System.Web.UI.WebControls.HiddenField hfAdditionalPicture;
        protected global::System.Web.UI.WebControls.HyperLink hlAdditionalPicture;
        protected global::System.Web.UI.WebControls.HyperLink hlRemovePicture;
        protected global::System.Web.UI.WebControls.Image imgAdditionalPicture;
    }
}
