namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Skins
    {
        protected global::System.Web.UI.WebControls.GridView gvSkinList;
    }
}
