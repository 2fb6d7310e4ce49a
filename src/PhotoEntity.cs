/*
 * One photo of an album as it is exported to XML and imported back: the photo's own columns and
 * FileUrl, the absolute URL the import downloads the file from.
 */
using System;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 相片导入导出实体
    /// </summary>
    [Serializable()]
    [XmlEntityAttributes("NorteNor_PhotoAlbums//PhotoEntityList//PhotoEntityItem")]
    public class PhotoEntity
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ContentText { get; set; }
        public string Tags { get; set; }
        public string FileName { get; set; }
        public string FileSuffix { get; set; }
        public string FileMeta { get; set; }
        public int FileSize { get; set; }
        public string FileUrl { get; set; }
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
        public string Exif { get; set; }
        public int Sort { get; set; }
        public int Status { get; set; }
        public int ViewStatus { get; set; }
        public string Location { get; set; }
        public string Location_X { get; set; }
        public string Location_Y { get; set; }
        public int LocationStatus { get; set; }
        public string Extension1 { get; set; }
        public string Extension2 { get; set; }
        public string Extension3 { get; set; }
        public string Extension4 { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
