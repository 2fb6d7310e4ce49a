namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_AlbumSort
    {
        protected global::System.Web.UI.WebControls.Repeater RepeaterAlbums;

        protected global::System.Web.UI.WebControls.HiddenField nestable_output;

        protected global::System.Web.UI.WebControls.Button cmdUpdate;

        protected global::System.Web.UI.WebControls.Button cmdCancel;
    }
}
