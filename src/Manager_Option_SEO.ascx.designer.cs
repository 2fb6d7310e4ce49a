namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Option_SEO
    {
        protected global::System.Web.UI.WebControls.RadioButtonList rblSeoTitle;
        protected global::System.Web.UI.WebControls.RadioButtonList rblFriendlyUrl;
        protected global::System.Web.UI.WebControls.TextBox txtUrlParameterName;
        protected global::System.Web.UI.WebControls.Button cmdUpdate;
        protected global::System.Web.UI.WebControls.Button cmdCancel;
    }
}
