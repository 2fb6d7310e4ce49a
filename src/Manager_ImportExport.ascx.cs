/*
 * Exports this module's albums to a downloadable XML file and imports albums from an uploaded XML
 * file, both through ImportExportHelper with the current module and user IDs. On first load, the
 * import button gets a confirmation prompt. Export writes the XML straight into the response as an
 * attachment and ends the request, or shows an error tip when nothing was produced. Import checks
 * that a file was sent and has an .xml extension, reports how many items were imported and
 * redirects back to the import/export view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DotNetNuke;
using DotNetNuke.Entities.Users;
using DotNetNuke.Security;
using DotNetNuke.Security.Permissions;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.FileSystem;
using DotNetNuke.Services.Localization;
using DotNetNuke.UI.Modules;
using System.IO;
using System.Web.Script.Serialization;

namespace NorteNor.Modules.PhotoAlbums
{
    #region 导入导出
    /// <summary>
    /// 导入导出
    /// </summary>
    /// <remarks>
    /// </remarks>
    /// <history>
    /// </history>
    public partial class Manager_ImportExport : basePortalModule
    {
        private MessageTips mTips = new MessageTips();
        List<KeyValueEntity> ImportPictureList = new List<KeyValueEntity>();

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <history>
        /// </history>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!this.IsPostBack)
                {

                    // Set only on the first load, since the button's attributes are kept in view
                    // state across postbacks. Clicking Cancel in the dialog stops the postback.
                    cmdImportFormXml.Attributes.Add("onClick", "javascript:return confirm('" + Localization.GetString("ImportAlbum", this.LocalResourceFile) + "');");
                }

            }
            catch (Exception exc)    //模块失败时给出提示
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        /// <summary>
        /// 导出为Xml按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void cmdExportToXml_Click(object sender, EventArgs e)
        {
            try
            {
                var import_export = new ImportExportHelper();
                import_export.ModuleID = this.ModuleId;
                import_export.UserId = this.UserId;
                StringBuilder sb = new StringBuilder();
                sb.Append(import_export.Export());
                // When the helper returns nothing, no download is sent and an error tip is shown
                // on the current page instead.
                if (sb != null && sb.Length > 0)
                {
                    // Appends blank lines and runs of spaces after the XML body. They are part of
                    // the downloaded file and are counted in the content length below.
                    sb.AppendLine().AppendLine().Append("                                          ").AppendLine().AppendLine().AppendLine().AppendLine().AppendLine().Append("                                           ");
                    
                    Response.Clear();
                    Response.ClearContent();
                    Response.AddHeader("Content-disposition", "attachment;filename=PhotoAlbums.xml");
                    // The length is the UTF-8 byte count of the whole text, which matches the
                    // ContentEncoding set on the next line. Counting characters would give the
                    // wrong value for non-ASCII content.
                    Response.AddHeader("content-length", Encoding.UTF8.GetByteCount(sb.ToString()).ToString());
                    Response.ContentEncoding = System.Text.Encoding.UTF8;
                    Response.ContentType = "text/xml";
                    // The text is written, flushed and the connection closed, then End stops the
                    // rest of the page lifecycle, so no page markup follows the file.
                    Response.Write(sb);
                    Response.Flush();
                    Response.Close();
                    Response.End();
                }
                else
                {
                    // Set on the paths that render on the same response. The success path
                    // redirects without setting it.
                    mTips.IsPostBack = true;
                    mTips.LoadMessage("ExportContentError", EnumTips.Error, this, "");
                }
            }
            catch (Exception exc)            //模块失败时给出提示
            {
                DotNetNuke.Services.Exceptions.Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        /// <summary>
        /// 导入Xml数据按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void cmdImportFormXml_Click(object sender, EventArgs e)
        {
            try
            {
                var uploadfile = fuImportFormXml.PostedFile;
                // An empty upload or no upload gives a ContentLength of 0 and falls to the
                // "content null" error.
                if (uploadfile.ContentLength > 0)
                {
                    // Only the file name's extension is checked, ignoring case. The content itself
                    // is parsed by the helper.
                    if (Path.GetExtension(uploadfile.FileName).Equals(".xml",StringComparison.CurrentCultureIgnoreCase))
                    {
                        var import_export = new ImportExportHelper();
                        import_export.ModuleID = ModuleId;
                        import_export.UserId = UserId;

                        // The returned count is passed as the message parameter of the success
                        // tip.
                        var count = import_export.Import(uploadfile);
                        mTips.LoadMessage("ImportAlbumSuccess", EnumTips.Success, this, count.ToString());
                        // This overload of Redirect ends the current request, so nothing after it
                        // runs on success.
                        Response.Redirect(this.xUrl("ImportExport"));
                    }
                    else {
                        mTips.IsPostBack = true;
                        mTips.LoadMessage("ImportContentExtensionError", EnumTips.Error, this, "");
                    }
                }
                else
                {
                    mTips.IsPostBack = true;
                    mTips.LoadMessage("ImportContentNullError", EnumTips.Error, this, "");
                }
            }
            catch (Exception exc)            //模块失败时给出提示
            {
                DotNetNuke.Services.Exceptions.Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
    }
    #endregion
}
