/*
 * Controls of Manager_SkinEffect_Options.ascx, the theme and options of the current skin effect.
 */
namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_SkinEffect_Options
    {
        protected global::System.Web.UI.WebControls.Label lblEffectName;

        protected global::System.Web.UI.WebControls.Label lblEffectDescription;

        protected global::System.Web.UI.WebControls.DropDownList ddlThemeName;

        protected global::System.Web.UI.WebControls.Image imgThemeThumbnails;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divOptions;

        protected global::System.Web.UI.WebControls.Repeater RepeaterGroup;

        protected global::System.Web.UI.WebControls.Button cmdUpdate;

        protected global::System.Web.UI.WebControls.Button cmdCancel;
    }
}
