/*
 * Controls of Skin_Style.ascx, the editor of the current skin theme's Style.css.
 */
namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Skin_Style
    {
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txtContent;

        protected global::System.Web.UI.WebControls.Button cmdUpdate;

        protected global::System.Web.UI.WebControls.Button cmdCancel;
    }
}
