/*
 * Imports photos dropped into the portal's NorteNor_PhotoAlbums/SynchronizeFiles folder into the
 * module's photo records. On first load, BindDataItem makes sure the folder exists, lists up to
 * five of its files with the total count, and shows its web and server paths. The synchronize
 * button posts back to cmdSynchronizeFiles_Click, which runs SynchronizeAllFiles over the folder's
 * files. Each file gets a photo record with size, type, image size and EXIF data, a free target
 * name under the module's photo folder, a sort value and a database insert, while its move into
 * place is queued on a pooled thread. The number of inserted records decides whether the page goes
 * to the Library view or back here.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Users;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Exceptions;

namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Library_Synchronize : basePortalModule
    {
        readonly MessageTips mTips = new MessageTips();
        #region Page_Load
        /// <summary>
        /// Page_Load Events
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    BindDataItem();
                }
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }
        #endregion

        #region  cmdUpdate_Click

        protected void cmdSynchronizeFiles_Click(object sender, EventArgs e)
        {
            try
            {
                int iCount = SynchronizeAllFiles();
                // A positive count shows a success tip with the count and goes to the Library
                // view; zero, including an empty folder, shows an error tip and returns to this
                // view.
                if (iCount > 0)
                {
                    mTips.LoadMessage("SynchronizeFilesSuccess", EnumTips.Success, this, iCount);
                    Response.Redirect(xUrl("Library"), false);
                }
                else
                {
                    mTips.LoadMessage("SynchronizeFilesError", EnumTips.Error, this);
                    Response.Redirect(xUrl("Synchronize"), false);
                }
            }
            catch (Exception exc) //Module failed to synchronize
            {
                DotNetNuke.Services.Exceptions.Exceptions.ProcessModuleLoadException(this, exc);
            }


        }
        #endregion

        #region BindDataItem
        /// <summary>
        /// BindDataItem
        /// </summary>
        public void BindDataItem()
        {
            // The folder is created if missing, so the listing below always has a directory to
            // read.
            string sWebPath = string.Format("{0}NorteNor_PhotoAlbums/SynchronizeFiles/", PortalSettings.HomeDirectory);
            string sServerPath = MapPath(sWebPath);

            //查找SynchronizeFiles文件夹
            DirectoryInfo diFolder = new DirectoryInfo(sServerPath);
            if (!diFolder.Exists)
            {
                diFolder.Create();
            }
            BindFileList(diFolder);

            labShowWebFolderPath.Text = string.Format("WebSite Root: {0}", sWebPath);
            labShowFolderPath.Text = string.Format("Server Path: {0}", sServerPath);
            // The confirm returns false when the user cancels, which stops the button's postback.
            cmdSynchronizeFiles.Attributes.Add("onClick", "javascript:return confirm('" + ViewResourceText("cmdSynchronizeFilesConfirm", "Are you sure you want to synchronize all files?") + "');");
            hlReturnLibrary.NavigateUrl = xUrl("Library");
        }
        #endregion

        #region BindFileList
        public void BindFileList(DirectoryInfo FolderPath)
        {
            StringBuilder builder = new StringBuilder();
            FileInfo[] diFiles = FolderPath.GetFiles();
            if (diFiles != null && diFiles.Length > 0)
            {
                builder.Append("<ul>").AppendLine();
                // Only the first five files are rendered, with a trailing "..." item when there
                // are more; the count label still reports all of them.
                for (int i = 0; i < diFiles.Length && i < 5; i++)
                {
                    FileInfo fileData = diFiles[i];
                    string fileUrl = string.Format("{0}NorteNor_PhotoAlbums/SynchronizeFiles/{1}", PortalSettings.HomeDirectory, fileData.Name);

                    builder.AppendFormat("<li><img src=\"{1}\" style=\"border-width:0px; max-height:40px;max-width:80px;\"/> {0}</li>", fileData.Name, GetPhotoExtension(fileData.Extension.Replace(".", ""), fileUrl)).AppendLine();
                }
                if (diFiles.Length > 5)
                {
                    builder.Append("<li>...</li>").AppendLine();
                }
                builder.Append("</ul>").AppendLine();

                labShowFileCount.Text =string.Format(ViewResourceText("labShowFileCount", "There are {0} files waiting to be imported in current folder."), diFiles.Length);
            }
            else
            {
                // With no files the button is disabled, so a synchronize postback cannot start
                // from an empty folder.
                labShowFileCount.Text = ViewResourceText("labShowFileCountEmpty", "There isn’t any file in  current folder, you can can not click synchronize button.");
                cmdSynchronizeFiles.Enabled = false;
            }
            liShowFileList.Text = builder.ToString();
        }
        #endregion

        #region SynchronizeAllFiles
        public int SynchronizeAllFiles()
        {
            int iSynchronizeFilesCount = 0;

            //读取文件夹的路径
            string sWebPath = string.Format("{0}NorteNor_PhotoAlbums/SynchronizeFiles/", PortalSettings.HomeDirectory);
            string sServerPath = MapPath(sWebPath);

            //查找SynchronizeFiles文件夹
            DirectoryInfo diFolder = new DirectoryInfo(sServerPath);
            if (!diFolder.Exists)
            {
                diFolder.Create();
            }

            List<FileInfo> fList = Common.Split<FileInfo>(diFolder.GetFiles(), 1, int.MaxValue);
            //保存文件
            foreach (FileInfo SynchronizeFile in fList)
            {
                // Each file is imported on its own and the results are summed, so the total counts
                // only files whose insert returned a positive value.
                iSynchronizeFilesCount += SynchronizeAllFiles(SynchronizeFile);
            }

            return iSynchronizeFilesCount;
        }

        /// <summary>
        /// updateg all file to database
        /// </summary>
        /// <param name="SynchronizeFile"></param>
        /// <returns></returns>
        public int SynchronizeAllFiles(FileInfo SynchronizeFile)
        {

            //计数
            int iSynchronizeFilesCount = 0;

            NorteNor_PhotoAlbums_Photo md = new NorteNor_PhotoAlbums_Photo();
            md.ModuleId = ModuleId;
            md.PortalId = PortalId;
            md.FileName = SynchronizeFile.Name;
            // Size is stored in whole kilobytes by integer division: 1500 bytes becomes 1, and a
            // file under 1024 bytes becomes 0.
            md.FileSize = Convert.ToInt32(SynchronizeFile.Length / 1024);
            md.FileMeta = FileSystemUtils.GetContentType(Path.GetExtension(md.FileName).Replace(".", ""));
            md.FileSuffix = Path.GetExtension(md.FileName).Replace(".", "");
            md.Name = Path.GetFileNameWithoutExtension(md.FileName);
            md.Status = (int)EnumFileStatus.Approved;

            //EXIF解析
            try
            {
                // Image size and EXIF are read only when the lowercased suffix appears in the
                // listed formats; any failure while reading is caught, and the photo is still
                // imported without those values.
                if ("png,gif,jpg,jpeg,bmp".IndexOf(md.FileSuffix.ToLower()) >= 0)
                {
                    // The using block disposes the image, releasing its hold on the source file
                    // before the move is queued.
                    using (System.Drawing.Image img = System.Drawing.Image.FromFile(SynchronizeFile.FullName))
                    {
                        md.ImageWidth = img.Width;
                        md.ImageHeight = img.Height;
                        md.Exif = Common.Serialize<EXIFMetaData.Metadata>(new EXIFMetaData().GetEXIFMetaData(img));
                    }
                }
            }
            catch { }

            md.LastTime = xUserTime.DateTimeNow;
            md.LastIP = WebHelper.UserHost;
            md.LastUser = UserInfo.UserID;

            //保存文件
            string rFileName = md.Name;
            // The target path is relative to the portal home directory, under the module id and
            // the record's AlbumID.
            string rFileUrl = string.Format("NorteNor_PhotoAlbums/{0}/{1}/", md.ModuleId, md.AlbumID);
            FileInfo fileToMove = new FileInfo(HttpContext.Current.Server.MapPath(string.Format("{0}{1}{2}.{3}", PortalSettings.HomeDirectory, rFileUrl, rFileName, md.FileSuffix)));

            if (!Directory.Exists(fileToMove.Directory.FullName))
            {
                Directory.CreateDirectory(fileToMove.Directory.FullName);
            }
            else
            {
                // Only a folder that already exists can hold a clashing file; then _1, _2 and so
                // on are tried until a free name is found, e.g. if beach.jpg and beach_1.jpg are
                // taken, the result is beach_2.jpg.
                int i = 1;
                while (fileToMove.Exists)
                {
                    rFileName = string.Format("{0}_{1}", md.Name, i);
                    fileToMove = new FileInfo(HttpContext.Current.Server.MapPath(string.Format("{0}{1}{2}.{3}", PortalSettings.HomeDirectory, rFileUrl, rFileName, md.FileSuffix)));
                    i++;
                }
            }

            // FileUrl and FileName use the final free name, not the original file name.
            md.FileUrl = string.Format("{0}{1}.{2}", rFileUrl, rFileName, md.FileSuffix);
            md.FileName = string.Format("{0}.{1}", rFileName, md.FileSuffix);

            try
            {
                if (!fileToMove.Directory.Exists)
                {
                    fileToMove.Directory.Create();
                }

                List<string> queue = new List<string>();
                queue.Add(SynchronizeFile.FullName);
                queue.Add(fileToMove.FullName);

                // The move runs on a pooled thread, so it may finish after the record is inserted
                // and this request ends; the queue carries the source path and then the
                // destination path for ThreadMoveTo.
                ManagedThreadPool.QueueUserWorkItem(new WaitCallback(ThreadMoveTo), queue);
            }
            catch (Exception)
            {
            }

            //同步排序
            QueryParam qParmSort = new QueryParam();
            // The query asks for the Sort column ordered descending within this portal, and the
            // new photo's Sort is that result plus 2.
            qParmSort.ReturnFields = qParmSort.Orderfld = "Sort";
            qParmSort.OrderType = (int)EnumOrderType.DESC;
            qParmSort.Where.Add(new SearchParam("PortalId", md.PortalId, SearchType.Equal));
            md.Sort = Convert.ToInt32(Entity<NorteNor_PhotoAlbums_Photo>.FindScalar(qParmSort)) + 2;

            //保存到数据库
            int insertResult = md.Insert();

            //计数
            if (insertResult > 0)
            {
                // A record counts only when Insert returns a positive value.
                iSynchronizeFilesCount++;
            }

            return iSynchronizeFilesCount;
        }

        public void ThreadMoveTo(object oSynchronizeFileQueue)
        {
            List<string> queue = oSynchronizeFileQueue as List<string>;
            // Anything other than a two-item list of source and destination is ignored, and a
            // source that no longer exists is not moved.
            if (null != queue && queue.Count == 2)
            {
                FileInfo SynchronizeFile = new FileInfo(queue[0]);
                if (SynchronizeFile.Exists)
                {
                    SynchronizeFile.MoveTo(queue[1]);
                }
            }
        }

        #endregion
    }
}
