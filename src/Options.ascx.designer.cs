namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Options
    {
        protected global::System.Web.UI.WebControls.TextBox txtAlbumPageSize;
        protected global::System.Web.UI.WebControls.TextBox txtPageSize;
        protected global::System.Web.UI.WebControls.TextBox txtFeedSize;
        protected global::System.Web.UI.WebControls.RadioButtonList rblFeedExcerpt;
        protected global::System.Web.UI.WebControls.RadioButtonList rblDisplayAuthor;
        protected global::System.Web.UI.WebControls.CheckBox cbDisplayAlbumCover;
        protected global::System.Web.UI.WebControls.CheckBox cbEnablePingService;
        protected global::System.Web.UI.WebControls.TextBox txtPingService;
        protected global::System.Web.UI.WebControls.CheckBox cbSearchable;
        protected global::System.Web.UI.WebControls.TextBox txtSearchableCount;
        protected global::System.Web.UI.WebControls.CheckBox cbArticleCheck;
        protected global::System.Web.UI.WebControls.CheckBoxList cblManagerModule;
        protected global::System.Web.UI.WebControls.DropDownList ddlSortby;
        protected global::System.Web.UI.WebControls.RadioButtonList rblAvatarRating;
        protected global::System.Web.UI.WebControls.RadioButtonList rblDefaultAvatar;
        protected global::System.Web.UI.WebControls.TextBox txtAvatarSize;
        protected global::System.Web.UI.WebControls.TextBox txtSitemapSize;
        protected global::System.Web.UI.WebControls.TextBox txtSitemapPriority;
        protected global::System.Web.UI.WebControls.DropDownList ddlSitemapChangefreq;
        protected global::System.Web.UI.WebControls.Literal liSitemapUrl;
        protected global::System.Web.UI.WebControls.Button cmdUpdate;
        protected global::System.Web.UI.WebControls.Button cmdCancel;
    }
}
