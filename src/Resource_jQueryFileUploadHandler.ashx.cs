/*
 * Receives the album editor's uploads and deletions in the jQuery-File-Upload protocol and answers
 * with Resource_FilesStatus objects as JSON. ProcessRequest turns off caching, then HandleMethod
 * dispatches on the HTTP verb: GET or HEAD with a PhotoID downloads a photo, POST or PUT uploads
 * into the album named by AlbumID, and DELETE removes a photo. Uploads and deletions must pass
 * MayEdit first. After that they keep three things in step: the photo row, the file under the
 * portal's NorteNor_PhotoAlbums\ModuleId\AlbumID folder, and the album's size, count and cover.
 * PortalId, ModuleId and TabId come from the query string and feed the portal settings, tab and
 * module settings, each built on first use.
 */
using System;
using System.Web;
using System.IO;
using System.Web.Script.Serialization;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;
using DotNetNuke.Entities.Modules;
using System.Xml.Serialization;
using DotNetNuke;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Security;
using DotNetNuke.Security.Permissions;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Entities.Controllers;
using DotNetNuke.Entities.Host;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Services.Localization;
namespace NorteNor.Modules.PhotoAlbums
{
    public class Resource_jQueryFileUploadHandler : IHttpHandler {
        private readonly JavaScriptSerializer js = new JavaScriptSerializer();
        /// <summary>
        /// These are read from the request when the handler is constructed. IsReusable is false, so
        /// each request gets a new instance and these values belong to that request alone. A
        /// missing parameter gives 0.
        /// </summary>
        public int PortalId = WebHelper.GetIntParam(HttpContext.Current.Request, "PortalId", 0);
        public int ModuleId = WebHelper.GetIntParam(HttpContext.Current.Request, "ModuleId", 0);
        public int TabId = WebHelper.GetIntParam(HttpContext.Current.Request, "TabId", 0);
        PortalSettings _portalSettings;
        TabInfo _tabInfo;
        public UserInfo UserInfo
        {
            get { return DotNetNuke.Entities.Users.UserController.GetCurrentUserInfo(); }
        }

        public PortalSettings PortalSettings
        {
            get
            {

                // Built on first use from TabId and an alias that carries only PortalId. It is
                // built again if the cached settings report Null.NullInteger as their portal id.
                if (_portalSettings == null || _portalSettings.PortalId == Null.NullInteger)
                {
                    PortalAliasInfo pa = new PortalAliasInfo();
                    pa.PortalID = this.PortalId;
                    _portalSettings = new PortalSettings(TabId,pa);

                }
                return _portalSettings;
            }
        }
        public TabInfo TabInfo
        {
            get {
                // Loaded only for a positive TabId; without one the property stays null.
                if ((_tabInfo == null || _tabInfo.TabID <= 0) && TabId > 0)
                {
                    TabController tc = new TabController();
                    _tabInfo = tc.GetTab(TabId);
                }
                return _tabInfo; 
            }
        }

        private System.Collections.Hashtable _PhotoAlbums_Settings = new System.Collections.Hashtable();
        public System.Collections.Hashtable PhotoAlbums_Settings
        {
            get
            {
                // Loaded from the module's settings while the table is empty, so a module that has
                // no settings queries them again on every access.
                if (_PhotoAlbums_Settings == null || _PhotoAlbums_Settings.Count <= 0)
                {
                    _PhotoAlbums_Settings = PortalSettings.GetModuleSettings(ModuleId);
                }
                return _PhotoAlbums_Settings;
            }
        }

        /// <summary>
        /// Whether the current user may change this module's photos: by the rule of the upload page
        /// (BasePage.VerificationAuthor) an administrator, a manager named in the settings or an editor of the
        /// module, and as in the back office an editor who is neither of the first two only what ownerId says is his
        /// </summary>
        private bool MayEdit(int ownerId)
        {
            // The module must exist and belong to the portal named in the request. Otherwise
            // nobody passes, not even a superuser or administrator.
            ModuleInfo module = new ModuleController().GetModule(ModuleId);
            if (module == null || module.PortalID != PortalId) return false;
            if (UserInfo.IsSuperUser || UserInfo.IsInRole("Administrators") || ModuleSettingsFacade.IsManager(PhotoAlbums_Settings, UserInfo)) return true;
            // A content editor with user id 7 passes for an owner id of 7 and fails for 9. An
            // administrator or manager passes for both.
            return ModulePermissionController.HasModuleAccess(SecurityAccessLevel.Edit, "CONTENT", module) && ownerId == UserInfo.UserID;
        }

        public bool IsReusable {
            get {
                return false;
            }
          }

        public void ProcessRequest(HttpContext context) {
            // The no-cache headers keep the browser from reusing an earlier answer to the same
            // URL, such as an older status list.
            context.Response.AddHeader("Pragma", "no-cache");
            context.Response.AddHeader("Cache-Control", "private, no-cache");

            HandleMethod(context);
        }

        // Handle request based on method
        private void HandleMethod(HttpContext context) {
            // GET with a PhotoID downloads that photo; GET without one answers the file list. Any
            // verb not named below gets 405, with its headers cleared.
            switch (context.Request.HttpMethod) {
                case "HEAD":
                case "GET":
                    if (GivenFilename(context))
                        DeliverFile(context);
                    else
                        ListCurrentFiles(context);
                    break;

                case "POST":
                case "PUT":
                    UploadFile(context);
                    break;

                case "DELETE":
                    DeleteFile(context);
                    break;

                case "OPTIONS":
                    ReturnOptions(context);
                    break;

                default:
                    context.Response.ClearHeaders();
                    context.Response.StatusCode = 405;
                    break;
            }
        }

        private static void ReturnOptions(HttpContext context) {
            // Answers with the verbs HandleMethod accepts.
            context.Response.AddHeader("Allow", "DELETE,GET,HEAD,POST,PUT,OPTIONS");
            context.Response.StatusCode = 200;
        }

        private void DeleteFile(HttpContext context) {
            int photoId =  WebHelper.GetIntParam(context.Request, "PhotoID", 0);
            NorteNor_PhotoAlbums_Photo photo = NorteNor_PhotoAlbums_Photo.FindByKeyForEdit(photoId);
            // A photo of another module, or one that MayEdit refuses for its last editor, gets
            // 403. A PhotoID with no row sets no status and changes nothing.
            if (photo != null && photo.ID > 0 && (photo.ModuleId != ModuleId || !MayEdit(photo.LastUser)))
                context.Response.StatusCode = 403;
            else if (photo != null && photo.ID > 0)
            {
                NorteNor_PhotoAlbums_Album album = NorteNor_PhotoAlbums_Album.FindByKeyForEdit(photo.AlbumID);
                // AlbumSize is in kilobytes, like FileSize, so subtracting keeps it equal to the
                // sum of the album's photo sizes. If this photo was the cover, the cover is
                // cleared to 0.
                album.AlbumSize -= photo.FileSize;
                album.PhotoCount -= 1;
                album.LastUser = UserInfo.UserID;
                album.LastTime = DateTime.Now;
                if (photo.ID == album.AdditionalPicture)
                    album.AdditionalPicture = 0;
                album.Update();

                if (photo.Delete() > 0)
                {
                    // Once the row is gone, the photo's album links are removed and its file is
                    // deleted from the same ModuleId\AlbumID folder the upload saved it to. If the
                    // file can't be deleted it is left in place, and the request still completes.
                    NorteNor_PhotoAlbums_AlbumPhoto.DeleteByPhotoID(photo.ID);
                    string filename = string.Format("{0}NorteNor_PhotoAlbums\\{1}\\{2}\\{3}", PortalSettings.HomeDirectoryMapPath, photo.ModuleId, photo.AlbumID, photo.FileName);
                    if(File.Exists(filename)){
                        try
                        {
                            File.Delete(filename);
                        }
                        catch
                        { }
                    }

                }
            }
        }

        private void UploadFile(HttpContext context) {
            var statuses = new List<Resource_FilesStatus>();
            var headers = context.Request.Headers;

            string type = WebHelper.GetStringParam(context.Request, "type", "");
            // A POST carrying type=DELETE is handled as a deletion, so a client that can only post
            // can still delete.
            if (!string.IsNullOrEmpty(type) && type == "DELETE")
            {
                DeleteFile(context);
                return;
            }
            NorteNor_PhotoAlbums_Album target = NorteNor_PhotoAlbums_Album.FindByKeyForEdit(WebHelper.GetIntParam(context.Request, "AlbumID", 0));
            // For an existing album, the album must belong to this module and the user must pass
            // MayEdit as its creator. When the lookup yields ID 0, MayEdit is asked with the
            // user's own id, so any content editor of the module passes.
            if (target.ID > 0 ? target.ModuleId != ModuleId || !MayEdit(target.CreateUser) : !MayEdit(UserInfo.UserID))
            {
                context.Response.StatusCode = 403;
                return;
            }

            // The X-File-Name header selects the single-fragment path; without it, every file of
            // the form is stored.
            if (string.IsNullOrEmpty(headers["X-File-Name"])) {
                UploadWholeFile(context, statuses);
            } else {
                UploadPartialFile(headers["X-File-Name"], context, statuses);
            }

            WriteJsonIframeSafe(context, statuses);
        }

        private void UploadPartialFile(string fileName, HttpContext context, List<Resource_FilesStatus> statuses) {
            // Exactly one posted file is accepted here. Zero or several throw, which ends the
            // request before any status is written.
            if (context.Request.Files.Count != 1)
                throw new HttpRequestValidationException("Attempt to upload chunked file containing more than one fragment per request");
            HttpPostedFile inputStream = context.Request.Files[0];
            NorteNor_PhotoAlbums_Photo pPhoto = new NorteNor_PhotoAlbums_Photo();
            pPhoto.AlbumID = WebHelper.GetIntParam(context.Request, "AlbumID", 0);
            pPhoto.ModuleId = WebHelper.GetIntParam(context.Request, "ModuleId", 0);
            pPhoto.PortalId = WebHelper.GetIntParam(context.Request, "PortalId", 0);
            pPhoto.FileName = Path.GetFileName(inputStream.FileName);
            // Sizes are stored in whole kilobytes, truncated: 1500 bytes give 1, which
            // Resource_FilesStatus reports back as 1024 bytes.
            pPhoto.FileSize = inputStream.ContentLength / 1024;
            pPhoto.FileMeta = FileSystemUtils.GetContentType(Path.GetExtension(pPhoto.FileName).Replace(".", ""));
            // A refused extension stops here with the row unsaved (ID 0). Its status then carries
            // the error, and no file is written.
            if (!FileSystemUtils.IsAllowedExtension(Path.GetExtension(pPhoto.FileName).Replace(".", "")))
            {
                statuses.Add(new Resource_FilesStatus(pPhoto, PortalSettings));
                return;
            }
            // Name is the file name up to its last dot, so holiday.photo.jpg gives holiday.photo.
            pPhoto.Name = pPhoto.FileName.Remove(pPhoto.FileName.LastIndexOf("."));
            pPhoto.FileSuffix = Path.GetExtension(pPhoto.FileName).Replace(".", "");
            pPhoto.Status = (int)Photo_Status.Normal;
            
            try
            {
                // Width, height and EXIF are filled only when the stream decodes as an image. For
                // other files the exception is swallowed and these keep their defaults.
                Image img = EXIFMetaData.FromStream(inputStream.InputStream);
                pPhoto.ImageWidth = img.Width;
                pPhoto.ImageHeight = img.Height;
                pPhoto.Exif = Common.Serialize<EXIFMetaData.Metadata>(new EXIFMetaData().GetEXIFMetaData(img));
            }
            catch { }
            pPhoto.CreateTime = pPhoto.LastTime = System.DateTime.Now;
            pPhoto.LastIP = WebHelper.UserHost;
            pPhoto.CreateUser = pPhoto.LastUser = UserInfo.UserID;

            string path = string.Format("{0}NorteNor_PhotoAlbums\\{1}\\{2}\\{3}", PortalSettings.HomeDirectoryMapPath, pPhoto.ModuleId, pPhoto.AlbumID, pPhoto.FileName);
            System.IO.FileInfo fi = new System.IO.FileInfo(path);
            int i = 1;
            // Picks a free name in the album's folder: if cat.jpg exists it tries cat_1.jpg, then
            // cat_2.jpg, and so on, so no earlier upload is overwritten.
            while (fi.Exists)
            {
                pPhoto.FileName = string.Format("{0}_{1}.{2}", pPhoto.Name, i, pPhoto.FileSuffix);
                path = string.Format("{0}NorteNor_PhotoAlbums\\{1}\\{2}\\{3}", PortalSettings.HomeDirectoryMapPath, pPhoto.ModuleId, pPhoto.AlbumID, pPhoto.FileName);
                fi = new System.IO.FileInfo(path);
                i++;
            }
            try
            {
                // The album's folder is created by the first upload into it.
                if (!fi.Directory.Exists)
                {
                    fi.Directory .Create();
                }
                inputStream.SaveAs(path);
            }
            catch (Exception)
            {

             }

            QueryParam param1 = new QueryParam();
            param1.ReturnFields = param1.Orderfld = "Sort";
            param1.OrderType = (int)EnumOrderType.Desc;
            param1.Where.Add(new SearchParam("ModuleId", pPhoto.ModuleId, SearchType.Equal));
            param1.Where.Add(new SearchParam("AlbumID", pPhoto.AlbumID, SearchType.Equal));
            // Sort is the album's highest Sort plus 2, which places the new photo after all the
            // others: a highest Sort of 5 gives 7.
            pPhoto.Sort = Convert.ToInt32(NorteNor_PhotoAlbums_Photo.FindScalar(param1)) + 2;

            int rel = pPhoto.Insert();
            if (rel > 0)
            {
                NorteNor_PhotoAlbums_Album album = NorteNor_PhotoAlbums_Album.FindByKeyForEdit(pPhoto.AlbumID);
                // The new photo becomes the album's cover when the album has no cover or counts no
                // photos. The album's size and count then grow by this photo.
                if (album.AdditionalPicture <= 0 || album.PhotoCount <= 0)
                {
                    album.AdditionalPicture = pPhoto.ID;
                }
                album.AlbumSize += pPhoto.FileSize;
                album.PhotoCount += 1;
                album.Update();
            }
            else
            {
            }
            
            // The status is added whether or not the insert worked. A row left at ID 0 reports the
            // error instead of URLs.
            statuses.Add(new Resource_FilesStatus(pPhoto,PortalSettings));
        }

        /// <summary>
        /// Does for each posted file what UploadPartialFile does for its one fragment, moving on to
        /// the next file after a refused extension. The statuses come back in the order of the
        /// form's files.
        /// </summary>
        private void UploadWholeFile(HttpContext context, List<Resource_FilesStatus> statuses) {
            for (int i = 0; i < context.Request.Files.Count; i++) {
                var file = context.Request.Files[i];
                NorteNor_PhotoAlbums_Photo pPhoto = new NorteNor_PhotoAlbums_Photo();
                pPhoto.AlbumID = WebHelper.GetIntParam(context.Request, "AlbumID", 0);
                pPhoto.ModuleId = WebHelper.GetIntParam(context.Request, "ModuleId", 0);
                pPhoto.PortalId = WebHelper.GetIntParam(context.Request, "PortalId", 0);
                pPhoto.FileName = Path.GetFileName(file.FileName);
                // Truncated to whole kilobytes as in UploadPartialFile, so a 900-byte file counts
                // as 0 in the album's size.
                pPhoto.FileSize = file.ContentLength / 1024;
                pPhoto.FileSuffix = Path.GetExtension(pPhoto.FileName).Replace(".","");
                pPhoto.FileMeta = FileSystemUtils.GetContentType(pPhoto.FileSuffix);
                if (!FileSystemUtils.IsAllowedExtension(pPhoto.FileSuffix))
                {
                    // a file type the portal refuses is not saved; its status carries the error
                    statuses.Add(new Resource_FilesStatus(pPhoto, PortalSettings));
                    continue;
                }
                pPhoto.Name = pPhoto.FileName.Remove(pPhoto.FileName.LastIndexOf("."));
                pPhoto.Status = (int)Photo_Status.Normal;

                try
                {
                    Image img = EXIFMetaData.FromStream(file.InputStream);
                    pPhoto.ImageWidth = img.Width;
                    pPhoto.ImageHeight = img.Height;
                    pPhoto.Exif = Common.Serialize<EXIFMetaData.Metadata>(new EXIFMetaData().GetEXIFMetaData(img));
                }
                catch
                {
                }
                pPhoto.CreateTime = pPhoto.LastTime = System.DateTime.Now;
                pPhoto.LastIP = WebHelper.UserHost;
                pPhoto.CreateUser = pPhoto.LastUser = UserInfo.UserID;

                string path = string.Format("{0}NorteNor_PhotoAlbums\\{1}\\{2}\\{3}", PortalSettings.HomeDirectoryMapPath, pPhoto.ModuleId, pPhoto.AlbumID, pPhoto.FileName);
                System.IO.FileInfo fi = new System.IO.FileInfo(path);
                int m = 1;
                while (fi.Exists)
                {
                    // The same renaming rule as in UploadPartialFile: a second cat.jpg in one post
                    // becomes cat_1.jpg.
                    pPhoto.FileName = string.Format("{0}_{1}.{2}", pPhoto.Name, m, pPhoto.FileSuffix);
                    path = string.Format("{0}NorteNor_PhotoAlbums\\{1}\\{2}\\{3}", PortalSettings.HomeDirectoryMapPath, pPhoto.ModuleId, pPhoto.AlbumID, pPhoto.FileName);
                    fi = new System.IO.FileInfo(path);
                    m++;
                }
            try {
                    if (!fi.Directory.Exists)
                    {
                        fi.Directory.Create();
                    }
                    file.SaveAs(path);
                } catch (Exception) {
                     
                }
                
                QueryParam param1 = new QueryParam();
                param1.ReturnFields = param1.Orderfld = "Sort";
                param1.OrderType = (int)EnumOrderType.Desc;
                param1.Where.Add(new SearchParam("ModuleId", pPhoto.ModuleId, SearchType.Equal));
                param1.Where.Add(new SearchParam("AlbumID", pPhoto.AlbumID, SearchType.Equal));
                pPhoto.Sort = Convert.ToInt32(NorteNor_PhotoAlbums_Photo.FindScalar(param1)) + 2;

                // Each file is inserted and counted on its own, so a failed insert affects only
                // that file's status.
                int rel = pPhoto.Insert();
                if(rel > 0)
                {
                    NorteNor_PhotoAlbums_Album album = NorteNor_PhotoAlbums_Album.FindByKeyForEdit(pPhoto.AlbumID);
                    if (album.AdditionalPicture <= 0 || album.PhotoCount <= 0)
                    {
                        album.AdditionalPicture = pPhoto.ID;
                    }
                    album.AlbumSize += pPhoto.FileSize;
                    album.PhotoCount += 1;
                    album.Update();
                }
                else
                {
                }
                
                statuses.Add(new Resource_FilesStatus(pPhoto, PortalSettings));
            }
        }

        private void WriteJsonIframeSafe(HttpContext context, List<Resource_FilesStatus> statuses) {
            // Vary: Accept marks the answer as depending on the Accept header, because the content
            // type chosen below does.
            context.Response.AddHeader("Vary", "Accept");
            try {
                // Clients that accept JSON get application/json; all others get text/plain. A
                // request without an Accept header also gets text/plain, through the catch.
                if (context.Request["HTTP_ACCEPT"].Contains("application/json"))
                    context.Response.ContentType = "application/json";
                else
                    context.Response.ContentType = "text/plain";
            } catch {
                context.Response.ContentType = "text/plain";
            }

            var jsonObj = js.Serialize(statuses.ToArray());
            context.Response.Write(jsonObj);
        }

        private static bool GivenFilename(HttpContext context) {
            // Any non-empty PhotoID counts as a request for a file, even one that isn't a number.
            return !string.IsNullOrEmpty(context.Request["PhotoID"]);
        }

        private void DeliverFile(HttpContext context) {
            NorteNor_PhotoAlbums_Photo photo = NorteNor_PhotoAlbums_Photo.FindByKeyForEdit(
                WebHelper.GetStringParam(context.Request, "PhotoID", "0"));

            if (photo != null && photo.ID > 0)
            {
                // The file is found under the portal's virtual home directory, using the same
                // ModuleId/AlbumID/FileName layout the upload uses. It is sent as an attachment
                // under its stored name; a missing row or a missing file gives 404.
                string virtualfolder = string.Format("{0}NorteNor_PhotoAlbums/{1}/{2}/{3}", PortalSettings.HomeDirectory, photo.ModuleId, photo.AlbumID, photo.FileName);

                if (File.Exists(context.Server.MapPath(virtualfolder)))
                {
                    context.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + photo.FileName + "\"");
                    context.Response.ContentType = "application/octet-stream";
                    // ClearContent drops anything already buffered, so the body holds only the
                    // file.
                    context.Response.ClearContent();
                    context.Response.WriteFile(context.Server.MapPath(virtualfolder));
                }
                else
                    context.Response.StatusCode = 404;
            }
            else
                context.Response.StatusCode = 404;
            
        }

        private void ListCurrentFiles(HttpContext context) {
            var files =
                
                new List<Resource_FilesStatus>();

            var jsonObj = js.Serialize(files);
            context.Response.AddHeader("Content-Disposition", "inline; filename=\"files.json\"");
            context.Response.Write(jsonObj);
            context.Response.ContentType = "application/json";
        }


    }
}
