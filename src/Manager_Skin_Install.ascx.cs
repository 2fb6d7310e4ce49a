/*
 * Imports a skin package from an uploaded zip into the module's Skins folder, and exports the
 * current skin folder as a downloadable zip. On import, the upload is saved under the portal's
 * per-module folder. CheckArchiveEntries then checks that every archive entry lands inside Skins/,
 * and only after that is the archive extracted. The uploaded zip is deleted whether or not those
 * steps succeed. On export, the folder named by the current skin record is zipped into a temporary
 * file, sent to the client and then deleted. Every handler passes exceptions to
 * ProcessModuleLoadException.
 */
namespace NorteNor.Modules.PhotoAlbums
{
    #region Using

    using System;
    using System.IO;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    using DotNetNuke;
    using DotNetNuke.Services;
    using DotNetNuke.Services.Exceptions;

    using DotNetNuke.Common;

    using DotNetNuke.Entities.Portals;
    using DotNetNuke.Services.FileSystem;
    using DotNetNuke.Entities.Modules;
    using DotNetNuke.Entities.Controllers;

	#endregion

    public partial class Manager_Skin_Install : basePortalModule
    {
        private MessageTips mTips = new MessageTips();

        /// <summary>
        /// 检查压缩包内的条目均位于目标目录下
        /// </summary>
        /// <param name="zipPath"></param>
        /// <param name="targetRoot"></param>
        private static void CheckArchiveEntries(string zipPath, string targetRoot)
        {
            // Normalizing the root and appending a trailing separator makes the prefix test exact;
            // without the separator, a root of .../Skins would also accept a sibling folder such
            // as .../Skins2.
            string root = Path.GetFullPath(targetRoot);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;

            using (ICSharpCode.SharpZipLib.Zip.ZipFile zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(zipPath))
            {
                foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry entry in zip)
                {
                    // GetFullPath resolves any .. segments. Under a root of X:\m\Skins\, an entry
                    // named ../web.config resolves to X:\m\web.config, fails the prefix test, and
                    // causes the whole package to be rejected before anything is extracted.
                    string target = Path.GetFullPath(Path.Combine(root, entry.Name));
                    if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                        throw new InvalidDataException("Invalid entry path in package: " + entry.Name);
                }
            }
        }

        #region "Events"
        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {

                }

            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void cmdUpdate_Click(Object sender, EventArgs e)
        {
            try
            {
                //初始化压缩
                ZipHelper zipHelp = new ZipHelper();

                string tempName = string.Empty;
                //上传文件
                if (fuThemeFile.HasFile)
                {
                    //获取路径
					HttpPostedFile file = fuThemeFile.PostedFile;
                    // Replace removes every ".zip" occurrence, case-sensitively; the result is
                    // used only in the success message.
                    string packageName = fuThemeFile.FileName.Replace(".zip", "");
                    string fileRoot = Server.MapPath(string.Format("{0}Skins/", ModulePath));
                    //不存在则新建
                    System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(fileRoot);
                    if (!folder.Exists)
                        folder.Create();

                    // Points at the saved upload inside this module's PhotoAlbums folder of the
                    // portal, using the name that UploadFile returns.
                    System.IO.FileInfo tempFile = new System.IO.FileInfo(MapPath(string.Format("~/Portals/{0}/PhotoAlbums/{1}/{2}", this.PortalId, this.ModuleId, FileSystemUtils.UploadFile(file, this))));
                    try
                    {
                        //解压
                        CheckArchiveEntries(tempFile.FullName, fileRoot);
                        FileSystemUtils.xUnzipFile(tempFile.FullName, fileRoot, this.PortalSettings);
                    }
                    finally
                    {
                        //删除临时
                        tempFile.Refresh();
                        if (tempFile.Exists)
                            tempFile.Delete();
                    }

                    mTips.LoadMessage("ImportThemeSuccess", EnumTips.Success, this, packageName);
                    // Reached only when a file was posted; with no file the handler does nothing
                    // and the page simply re-renders.
                    Response.Redirect(xUrl("Skin_Skins"), false);

                }


            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        protected void cmdCancel_Click(Object sender, EventArgs e)
        {
            try
            {
                Response.Redirect(xUrl("Skin_Options"), false);

            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void cmdExport_Click(Object sender, EventArgs e)
        {
            try
            {
                //获取数据模型
                XmlDBEntity dataModel = Setting_SkinDB;
                // Without a current skin record that has a name, there is no folder to export, so
                // the click does nothing.
                if (dataModel == null || string.IsNullOrEmpty(dataModel.Name))
                {
                    
                    return;
                }

                //初始化压缩引擎
                ZipHelper zipHelp = new ZipHelper();

                //来源文件
                string sourceFolder = Server.MapPath(string.Format("{0}Skins/{1}", ModulePath, dataModel.Name));
                // The zip is named after the skin and placed in a per-portal, per-module folder
                // under the portal home directory.
                string destinationZipFile = Server.MapPath(string.Format("{0}PhotoAlbums/{1}/{2}/{3}.zip", PortalSettings.HomeDirectory, PortalId, ModuleId, dataModel.Name));

                //目标文件
                System.IO.FileInfo zipFile = new System.IO.FileInfo(destinationZipFile);
                if (!zipFile.Directory.Exists)
                {
                    zipFile.Directory.Create();
                }

                //开始打包
                zipHelp.ZipFileDictory(sourceFolder, destinationZipFile);
                //提供下载
                try
                {
                    // Any exception while sending the file is discarded, so the finally block
                    // still deletes the temporary zip and the outer handler never sees that error.
                    DotNetNuke.Common.Utilities.FileSystemUtils.DownloadFile(destinationZipFile);
                }
                catch
                {
                }
                finally
                {
                    if (System.IO.File.Exists(destinationZipFile))
                        System.IO.File.Delete(destinationZipFile);
                }
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }
        #endregion
    }
}
