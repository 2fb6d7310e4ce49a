/*
 * What the upload handler answers for each file, serialised to JSON in the names of the
 * jQuery-File-Upload protocol: name, size (bytes), type, url, thumbnail_url, delete_url,
 * delete_type, error, and the library id of the stored photo. The upload form's script
 * (Resource_DropzoneUpload.ascx) reads these names.
 */
using System;
using System.Web;
using DotNetNuke.Entities.Portals;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 上传文件的状态
    /// </summary>
    public class Resource_FilesStatus
    {
        public int id { get; set; }
        public string name { get; set; }
        public int size { get; set; }
        public string type { get; set; }
        public string url { get; set; }
        public string thumbnail_url { get; set; }
        public string delete_url { get; set; }
        public string delete_type { get; set; }
        public string error { get; set; }

        public Resource_FilesStatus()
        {
        }

        /// <summary>
        /// The status of a stored photo; a photo that has no row (ID 0) was not saved
        /// </summary>
        public Resource_FilesStatus(NorteNor_PhotoAlbums_Photo photo, PortalSettings ps)
        {
            // the handler sits in the module folder
            string modulePath = VirtualPathUtility.GetDirectory(HttpContext.Current.Request.FilePath);
            id = photo.ID;
            name = photo.FileName;
            size = photo.FileSize * 1024;
            type = photo.FileMeta;
            if (photo.ID <= 0)
            {
                error = "The file could not be saved.";
                return;
            }
            url = ModuleSettingsFacade.PhotoPath(ps, photo);
            thumbnail_url = !ModuleSettingsFacade.IsPicture(photo.FileSuffix) ? ModuleSettingsFacade.FileTypeIcon(modulePath, photo.FileSuffix)
                : string.Format("{0}Resource_Service.aspx?Token=thumbnail&PortalId={1}&ID={2}&width=80&height=80&mode=Cut", modulePath, ps.PortalId, photo.ID);
            delete_url = string.Format("{0}Resource_jQueryFileUploadHandler.ashx?PortalId={1}&ModuleId={2}&PhotoID={3}", modulePath, ps.PortalId, photo.ModuleId, photo.ID);
            delete_type = "DELETE";
        }
    }
}
