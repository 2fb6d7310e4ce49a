/*
 * One album as it is exported to XML and imported back (Resource/xml/Entity.xml): the album's own
 * columns, its category paths ("a,/b;/c") and its photos as an XML-encoded PhotoEntity list.
 */
using System;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 相册导入导出实体
    /// </summary>
    [Serializable()]
    [XmlEntityAttributes("NorteNor_PhotoAlbums//AlbumEntityList//AlbumEntityItem")]
    public class AlbumEntity
    {
        public string Title { get; set; }
        public string Summary { get; set; }
        public string ContentText { get; set; }
        public string Tags { get; set; }
        public int Sort { get; set; }
        public int Status { get; set; }
        public int ViewStatus { get; set; }
        public int ViewCount { get; set; }
        public int CommentCount { get; set; }
        public int PhotoCount { get; set; }
        public int AlbumSize { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
        public string Password { get; set; }
        public string Location { get; set; }
        public string Location_X { get; set; }
        public string Location_Y { get; set; }
        public int LocationStatus { get; set; }
        public string Extension1 { get; set; }
        public string Extension2 { get; set; }
        public string Extension3 { get; set; }
        public string Extension4 { get; set; }
        public string Options { get; set; }
        public DateTime PublishTime { get; set; }
        public DateTime CreateTime { get; set; }
        public string SearchTitle { get; set; }
        public string SearchDescription { get; set; }
        public string SearchKeywords { get; set; }

        /// <summary>
        /// Category paths: levels joined by ",/", categories by ";/"
        /// </summary>
        public string Categories { get; set; }

        /// <summary>
        /// The album's photos: a PhotoEntity list written with the same template, XML-encoded
        /// </summary>
        public string Photos { get; set; }
    }
}
