namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_ImportExport
    {
        protected global::System.Web.UI.WebControls.Button cmdExportToXml;

        protected global::System.Web.UI.WebControls.FileUpload fuImportFormXml;

        protected global::System.Web.UI.WebControls.Button cmdImportFormXml;
    }
}
