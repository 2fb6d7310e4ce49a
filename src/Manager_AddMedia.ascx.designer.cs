// The controls of Manager_AddMedia.ascx that the media editor uses.
namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_AddMedia
    {
        protected global::System.Web.UI.WebControls.TextBox txtName;

        protected global::System.Web.UI.WebControls.TextBox txtTitle;

        protected global::System.Web.UI.WebControls.TextBox txtDescription;

        protected global::System.Web.UI.WebControls.Button cmdUpdate;

        protected global::System.Web.UI.WebControls.Button cmdCancel;
    }
}
