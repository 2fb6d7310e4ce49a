namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_DashBoardOptionDisplaySize
    {
        protected global::System.Web.UI.WebControls.TextBox txtDisplaySize;
    }
}
