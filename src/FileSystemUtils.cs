/*
 * Handles the file work of a photo album module on a DotNetNuke portal: sending a file to the
 * browser as a download, saving posted uploads under a per-portal, per-module folder with a
 * numbered name when one is taken, writing exported XML under the portal home directory, and
 * extracting ZIP archives into a folder. Uploads and extraction both check extensions against the
 * host's list through IsAllowedExtension. Extraction also checks free portal space for each entry
 * and uses IsInsideFolder to keep every created folder and file under the destination. Extraction
 * reports per-file refusals as an HTML string instead of throwing. CreateThumbnailSetting is a
 * plain settings holder with default values.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Web;

using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Host;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Localization;

using ICSharpCode.SharpZipLib.Zip;

namespace NorteNor.Modules.PhotoAlbums
{
	/// <summary>
	/// Extends DotNetNuke's FileSystemUtils, so calls such as WriteFile, GetContentType and
	/// GetFolderPortalId made here resolve to the base class.
	/// </summary>
	public class FileSystemUtils : DotNetNuke.Common.Utilities.FileSystemUtils
	{
		#region 文件转移/删除
        /// <summary>
        /// Streams the file at FileLoc to the current HTTP response as an attachment named
        /// FileName; if the file does not exist nothing is written and the request carries on as
        /// usual.
        /// </summary>
        public static void DownloadFile(string FileLoc, string FileName)
        {
            FileInfo fInfo = new FileInfo(FileLoc);
            HttpResponse resp = System.Web.HttpContext.Current.Response;

            string FName = fInfo.Name;
            if (System.Web.HttpContext.Current.Request.UserAgent.IndexOf("; MSIE ") > 0)
            {
                FName = HttpUtility.UrlEncode(FName, Encoding.UTF8);
            }

            if (fInfo.Exists)
            {
                // Clearing content and headers first drops anything the page already buffered, so
                // the response holds only the file bytes.
                resp.ClearContent();
                resp.ClearHeaders();
                // The name shown to the browser is URL-encoded, e.g. "my photo.jpg" becomes
                // "my+photo.jpg".
                resp.AppendHeader("content-disposition", "attachment; filename=\"" + HttpUtility.UrlEncode(FileName) + "\"");
                resp.AppendHeader("Content-Length", fInfo.Length.ToString());
                // GetContentType gets the extension without its dot, e.g. "jpg" for "a.jpg".
                resp.ContentType = GetContentType(fInfo.Extension.Replace(".", ""));
                WriteFile(fInfo.FullName);
                resp.Flush();
                // End stops the rest of the page from running after the file is sent, so no page
                // markup is appended to the download.
                resp.End();
            }
        }

        /// <summary>
        /// Builds a module-relative URL: ModulePath "/DesktopModules/PhotoAlbums/", PathName
        /// "images" and FileName "a.gif" give "/DesktopModules/PhotoAlbums/images/a.gif";
        /// ModulePath needs a trailing slash for this to form a path.
        /// </summary>
        public static string Resource(string PathName, string FileName, PortalModuleBase pmb)
        {
            return string.Format("{0}{1}/{2}",pmb.ModulePath,PathName,FileName); 
        }

        /// <summary>
        /// 创建一个空文件
        /// </summary>
        /// <param name="FullFileName"></param>
        /// <returns></returns>
        public static void CreateText(string FullFileName)
        {
            FileInfo fi = new FileInfo(FullFileName);
            // Does nothing when the file already exists, so its content is kept.
            if (!fi.Exists)
            {
                if (!fi.Directory.Exists)
                {
                    fi.Directory.Create();
                }

                // Closing the returned writer at once leaves an empty file and releases the
                // handle.
                File.CreateText(fi.FullName).Close();
            }
        }

        /// <summary>
        /// A file type the portal accepts: its extension (no dot) is one of DNN's Host.FileExtensions
        /// </summary>
        public static bool IsAllowedExtension(string extension)
        {
            // Wrapping both the list and the extension in commas makes the match whole-entry: with
            // "jpg,gif,png", "jpg" finds ",jpg," but "jp" does not find ",jp,". Case is ignored,
            // and a name with no extension searches for ",,", which matches only if the list has
            // an empty entry.
            return ("," + Host.FileExtensions.ToLower() + ",").IndexOf("," + extension.ToLower() + ",") != -1;
        }

		/// <summary>
        /// 文件上传
        /// </summary>
        /// <param name="httpFile">HttpPostedFile</param>
        /// <returns>FileName</returns>
        public static string UploadFile(HttpPostedFile httpFile, basePortalModule pmb)
        {
            // Saves the posted file under ~/Portals/{PortalId}/PhotoAlbums/{ModuleId}/ and returns
            // the name it was saved with, which can differ from the posted name.
            string FileName = httpFile.FileName;
            // Some browsers send the full client path; turning backslashes into slashes lets
            // GetFileName keep only the last part, e.g. "C:\pics\a.jpg" gives "a.jpg".
            FileName = Path.GetFileName(FileName.Replace("\\", "/"));

            string cExt = System.IO.Path.GetExtension(FileName).Replace(".", "");
            // A refused type throws InvalidDataException with the localized message listing the
            // allowed types, before any folder or file is created.
            if (!IsAllowedExtension(cExt))
                throw new InvalidDataException(string.Format(Localization.GetString("RestrictedFileType"), FileName, Host.FileExtensions.Replace(",", ", *.")));
            string newFileName = FileName;

            FileInfo fi = new FileInfo(pmb.MapPath(string.Format("~/Portals/{0}/PhotoAlbums/{1}/{2}", pmb.PortalId, pmb.ModuleId, FileName)));
            if (!fi.Directory.Exists) fi.Directory.Create();

            // Counter for the numbered name: if "a.jpg" exists it tries "a_1.jpg", then "a_2.jpg",
            // and so on until a free name is found; the extension keeps its posted case.
            int i = 1;
            while (fi.Exists)
            {
                newFileName = string.Format("{0}_{1}.{2}", FileName.Replace("." + cExt, ""), i, cExt);
                fi = new FileInfo(pmb.MapPath(string.Format("~/Portals/{0}/PhotoAlbums/{1}/{2}", pmb.PortalId, pmb.ModuleId, newFileName)));
                i++;
            }

            // SaveAs runs only after the loop, so a name found on disk at check time is not
            // reused.
            httpFile.SaveAs(fi.FullName);

            // Returns only the file name, not the path; callers rebuild the folder from the portal
            // and module ids.
            return newFileName;
        }

        /// <summary>
        /// Same steps as the basePortalModule overload, taking MapPath, PortalId and ModuleId from
        /// a BasePage instead.
        /// </summary>
        public static string UploadFile(HttpPostedFile httpFile, BasePage pmb)
        {
            string FileName = httpFile.FileName;
            FileName = Path.GetFileName(FileName.Replace("\\", "/"));

            string cExt = System.IO.Path.GetExtension(FileName).Replace(".", "");
            if (!IsAllowedExtension(cExt))
                throw new InvalidDataException(string.Format(Localization.GetString("RestrictedFileType"), FileName, Host.FileExtensions.Replace(",", ", *.")));
            string newFileName = FileName;

            // Same folder layout as the other overload, so files from either caller land in one
            // folder per module.
            FileInfo fi = new FileInfo(pmb.MapPath(string.Format("~/Portals/{0}/PhotoAlbums/{1}/{2}", pmb.PortalId, pmb.ModuleId, FileName)));
            if (!fi.Directory.Exists) fi.Directory.Create();

            int i = 1;
            while (fi.Exists)
            {
                newFileName = string.Format("{0}_{1}.{2}", FileName.Replace("." + cExt, ""), i, cExt);
                fi = new FileInfo(pmb.MapPath(string.Format("~/Portals/{0}/PhotoAlbums/{1}/{2}", pmb.PortalId, pmb.ModuleId, newFileName)));
                i++;
            }

            httpFile.SaveAs(fi.FullName);

            return newFileName;
        }

        public static string SaveXmlToFile(string XmlName, string XmlContent, basePortalModule pmb)
        {
            // Writes XmlContent to PhotoAlbums\Export\{XmlName} under the portal home directory,
            // replacing any file of that name, and returns the physical path.
            string filePath = string.Format("{0}PhotoAlbums\\Export\\{1}", pmb.PortalSettings.HomeDirectoryMapPath, XmlName);

            FileInfo fi = new FileInfo(filePath);
            if (!fi.Directory.Exists) fi.Directory.Create();

            // StreamWriter without an encoding writes UTF-8; the using block disposes it even when
            // Write fails.
            using (StreamWriter sw = new StreamWriter(filePath))
            {
                sw.Write(XmlContent);
                sw.Flush();
                sw.Close();

                return filePath;
            }
        }

        /// <summary>
        /// 解压缩ZIP文件
        /// </summary>
        /// <param name="FullFiName">压缩包</param>
        /// <param name="DestFolder">目标文件夹</param>
        /// <param name="settings">portal参数</param>
        /// <returns></returns>
        public static string xUnzipFile(string FullFiName, string DestFolder, DotNetNuke.Entities.Portals.PortalSettings settings)
        {
            // Extracts FullFiName into DestFolder in two reads of the archive: the first collects
            // and creates the folder entries, the second writes the file entries. Returns an empty
            // string when all went through, a "<br>"-joined list of per-file refusals for space or
            // type, or a bare exception message when an IO error stops the work. DestFolder is
            // joined to entry names by plain concatenation, so it needs a trailing separator.
            ZipInputStream s = null;
            string strResult = "";
            try
            {
                int intPortalId = FileSystemUtils.GetFolderPortalId(settings);
                // Pages under the super tab belong to the host, and for them the extension check
                // in the file step is skipped.
                bool blnSuperUser = settings.ActiveTab.ParentId == settings.SuperTabId;

                DotNetNuke.Entities.Portals.PortalController objPortals = new DotNetNuke.Entities.Portals.PortalController();

                try
                {
                    // An archive that cannot be opened ends the call with the error message; the
                    // finally block then has nothing to close.
                    s = new ZipInputStream(new FileStream(FullFiName, FileMode.Open, FileAccess.Read, FileShare.Read));            
                }
                catch (Exception exc)
                {
                    //IO error
                    return exc.Message;
                }

                #region 创建子目录
                ZipEntry theEntry;

                ArrayList arFolders = new ArrayList();

                //次数循环是为了 创建目录的顺序是由少到多 如：PhotoAlbums PhotoAlbums\xxx ....
                //不然 PhotoAlbums\t1\t2 的目录，先创建，则会抛一个异常：PhotoAlbums\t1 目录不存在
                //第一次循环，将所有用于创建目录(包括文件)的字符串放到array里面
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // Only folder entries are kept here; file entries are read past and handled in
                    // the second read.
                    if (theEntry.IsDirectory)
                    {
                        try
                        {
                            arFolders.Add(theEntry.Name);
                        }
                        catch (Exception exc)//IO error
                        {
                            s.Close();
                            return exc.Message;
                        }
                    }
                }

                //以目录名称排序，先创建主目录，再创建其它子目录
                arFolders.Sort();

                //第二次循环，建目录
                foreach (string sFolder in arFolders)
                {
                    try
                    {
                        // A folder entry that would resolve outside DestFolder, e.g. "../x/", is
                        // skipped without a message.
                        if (!IsInsideFolder(DestFolder, DestFolder + sFolder)) continue;
                        DirectoryInfo fldIfo = new DirectoryInfo(DestFolder + sFolder);
                        if (!fldIfo.Exists) fldIfo.Create();
                    }
                    catch (Exception exc)// IO error
                    {
                        // Returns at the first folder that cannot be created; the finally block
                        // still closes the archive.
                        return exc.Message;
                    }
                }
                #endregion

                #region 创建文件
                //第三次循环，创建文件
                s.Close();
                // The archive is reopened because ZipInputStream reads forward only and the first
                // pass left it at the end.
                s = new ZipInputStream(new FileStream(FullFiName, FileMode.Open, FileAccess.Read, FileShare.Read));   

                string FileName = "";

                theEntry = s.GetNextEntry();
                while (theEntry != null)
                {
                    if (!theEntry.IsDirectory)
                    {
                        //
                        //  1）判断存储空间是否满足添加文件的大小
                        //
                        if (!objPortals.HasSpaceAvailable(intPortalId, theEntry.Size))
                        {
                            // Lack of space for one entry is recorded and extraction goes on with
                            // the next, so the result can list several files.
                            strResult += string.Concat("<br>", string.Format(Localization.GetString("DiskSpaceExceeded"), Path.GetFileName(theEntry.Name)));                             
                        }
                        else
                        {
                            //
                            //  2）屏蔽受限文件类型
                            //
                            FileName = Path.GetFileName(theEntry.Name);
                            // Entries whose name ends in a slash give an empty file name and are
                            // passed over.
                            if (!string.IsNullOrEmpty(FileName))
                            {
                                string FileExtension = Path.GetExtension(FileName).Replace(".", "");
                                if (IsAllowedExtension(FileExtension) || blnSuperUser)
                                {
                                    //在 DestFolder 内创建路径
                                    FileStream strmStreamer = null;
                                    try
                                    {
                                        // Files that would land outside DestFolder are skipped
                                        // without a message; the next entry is read here because
                                        // continue bypasses the read at the end of the loop.
                                        if (!IsInsideFolder(DestFolder, DestFolder + theEntry.Name.Replace("/", "\\")))
                                        {
                                            theEntry = s.GetNextEntry();
                                            continue;
                                        }
                                        // Parent folders are made here as well, since an archive
                                        // need not hold folder entries for every file path.
                                        string dirPart = Path.GetDirectoryName(DestFolder + theEntry.Name.Replace("/", "\\"));
                                        DirectoryInfo fldDir = new DirectoryInfo(dirPart);
                                        if (!fldDir.Exists)
                                        {
                                            fldDir.Create();
                                        }

                                        //创建文件
                                        string filePart = DestFolder + theEntry.Name.Replace("/", "\\");
                                        // File.Create replaces an existing file of the same name
                                        // under DestFolder.
                                        strmStreamer = File.Create(filePart);
                                        int obLength = 2048;
                                        byte[] obBuffer = new byte[2048];
                                        // Copies in 2048-byte chunks; Read returns 0 at the end of
                                        // the current entry, not of the whole archive.
                                        while (true)
                                        {
                                            //
                                            // 3) 读取内容并写入文件
                                            //
                                            obLength = s.Read(obBuffer, 0, obBuffer.Length);
                                            if (obLength > 0)
                                            {
                                                strmStreamer.Write(obBuffer, 0, obLength);
                                            }
                                            else
                                            {
                                                strmStreamer.Close();
                                                strmStreamer.Dispose();
                                                break;
                                            }
                                        }

                                        strmStreamer.Close();
                                        strmStreamer.Dispose();
                                    }
                                    catch (Exception exc) // IO error
                                    {
                                        //
                                        // close our streams
                                        //
                                        if (strmStreamer != null)
                                        {
                                            strmStreamer.Close();
                                        }
                                        if (s != null)
                                        {
                                            s.Close();
                                        }                                       
                                        // An IO error while writing one file ends the call with
                                        // its message; files written before it stay on disk.
                                        return exc.Message;
                                    }
                                }
                                else
                                {
                                    // Refused types are listed with the allowed types and the loop
                                    // moves on.
                                    strResult += string.Concat("<br>", string.Format(Localization.GetString("RestrictedFileType"), FileName, Host.FileExtensions.Replace(",", ", *.")));
                                }
                            }                        
                        }
                    }

                    // Advances to the next entry on every path that has not already read it.
                    theEntry = s.GetNextEntry();
                }
                #endregion
            }
            finally
            {
                // Closes the archive on every exit, including the early returns with an error
                // message.
                if (s != null)
                {
                    s.Close();
                    s.Dispose();
                }
            }

            // Empty when no file was refused.
            return strResult;
        }

        /// <summary>
        /// Resolves both paths to full form and checks, ignoring case, that the path starts with
        /// the folder plus a trailing separator. For folder "C:\Dest", "C:\Dest\a\b.jpg" passes,
        /// while "C:\Dest\..\x.jpg" resolves to "C:\x.jpg" and fails; the added separator keeps
        /// "C:\Dest2\x.jpg" from passing. An empty folder means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
		#endregion
	}

	/// <summary>
	/// Holds the inputs for one thumbnail: source picture URL, target path, width, height and mode,
	/// with defaults of 200 by 200 and mode "W"; nothing here checks the values.
	/// </summary>
	public class CreateThumbnailSetting
	{
        private string _PictureFullUrl = string.Empty;

        public string PictureFullUrl
        {
            get { return _PictureFullUrl; }
            set { _PictureFullUrl = value; }
        }

        private string _ThumbnailPath = string.Empty;

        public string ThumbnailPath
        {
            get { return _ThumbnailPath; }
            set { _ThumbnailPath = value; }
        }

        private int _Thumbnail_Width = 200;

        public int Thumbnail_Width
        {
            get { return _Thumbnail_Width; }
            set { _Thumbnail_Width = value; }
        }

        private int _Thumbnail_Height = 200;

        public int Thumbnail_Height
        {
            get { return _Thumbnail_Height; }
            set { _Thumbnail_Height = value; }
        }

        /// <summary>
        /// Mode is free text; no check here limits it to particular values.
        /// </summary>
        private string _Thumbnail_Mode = "W";

        public string Thumbnail_Mode
        {
            get { return _Thumbnail_Mode; }
            set { _Thumbnail_Mode = value; }
        }
	}
}
