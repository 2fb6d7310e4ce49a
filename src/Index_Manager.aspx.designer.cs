namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Index_Manager
    {
        protected global::System.Web.UI.WebControls.Literal skinDocType;
        protected global::System.Web.UI.HtmlControls.HtmlHead Head;
        protected global::System.Web.UI.HtmlControls.HtmlMeta MetaRefresh;
        protected global::System.Web.UI.HtmlControls.HtmlMeta MetaDescription;
        protected global::System.Web.UI.HtmlControls.HtmlMeta MetaKeywords;
        protected global::System.Web.UI.HtmlControls.HtmlMeta MetaCopyright;
        protected global::System.Web.UI.HtmlControls.HtmlMeta MetaGenerator;
        protected global::System.Web.UI.HtmlControls.HtmlMeta MetaAuthor;
        protected global::System.Web.UI.HtmlControls.HtmlMeta MetaRobots;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl StylePlaceholder;
        protected global::System.Web.UI.WebControls.PlaceHolder CSS;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Body;
        protected global::DotNetNuke.Common.Controls.Form Form;
        protected global::System.Web.UI.WebControls.Label SkinError;
        protected global::System.Web.UI.WebControls.HyperLink hlHome;
        protected global::System.Web.UI.WebControls.Literal litModuleTitle;
        protected global::System.Web.UI.WebControls.Literal litModuleVersion;
        protected global::System.Web.UI.WebControls.HyperLink hlModuleLink;
        protected global::System.Web.UI.WebControls.Literal litUpdateVersion;
        protected global::System.Web.UI.WebControls.PlaceHolder phLicense;
        protected global::System.Web.UI.WebControls.HyperLink hlBuyIt;
        protected global::System.Web.UI.WebControls.HyperLink hlDocumentation;
        protected global::System.Web.UI.WebControls.HyperLink hlHelp;
        protected global::System.Web.UI.WebControls.Literal liLeftMenu;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.PlaceHolder phContainer;
        protected global::System.Web.UI.WebControls.Label lblTitle_Copyright;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ScrollTop;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden __dnnVariable;
    }
}
