namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_SkinEffect_Style
    {
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txtContent;

        protected global::System.Web.UI.WebControls.Button cmdUpdate;

        protected global::System.Web.UI.WebControls.Button cmdCancel;
    }
}
