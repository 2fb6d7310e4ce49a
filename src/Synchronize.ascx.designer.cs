namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Library_Synchronize
    {
        protected global::System.Web.UI.WebControls.HyperLink hlReturnLibrary;
        protected global::System.Web.UI.WebControls.Label labShowWebFolderPath;
        protected global::System.Web.UI.WebControls.Label labShowFolderPath;
        protected global::System.Web.UI.WebControls.Label labShowFileCount;
        protected global::System.Web.UI.WebControls.Literal liShowFileList;
        protected global::System.Web.UI.WebControls.Button cmdSynchronizeFiles;
    }
}
