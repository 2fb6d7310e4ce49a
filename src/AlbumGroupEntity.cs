/*
 * Holds one album group as four strings, filled either field by field or copied from a category
 * record, and is tagged with an XML item path through XmlEntityAttributes.
 */
using System;
using System.Web;

namespace NorteNor.Modules.PhotoAlbums
{
	/// <summary>
	/// 用户分组
	/// </summary>
    [Serializable()]
	[System.ComponentModel.DataObject()]
    [XmlEntityAttributes("NorteNor_PhotoAlbums//AlbumGroupEntityList//AlbumGroupEntityItem")]
    [System.ComponentModel.Description("分组")]
    public class AlbumGroupEntity
	{
        public string Name { get; set; }
        public string Description { get; set; }
        public string QuoteCount { get; set; }
        public string Sort { get; set; }

        public AlbumGroupEntity()
        { }
        public AlbumGroupEntity(string _Name, string _Description, string _QuoteCount, string _Sort)
        {
            Name = _Name;
            Description = _Description;
            QuoteCount = _QuoteCount;
            Sort = _Sort;
        }
        /// <summary>
        /// Copies a category: its ContentText becomes Description, and ArticleCount and Sort are
        /// turned into strings.
        /// </summary>
        public AlbumGroupEntity(NorteNor_PhotoAlbums_Categorys GroupItem)
        {

            Name = GroupItem.Name;
            Description = GroupItem.ContentText;
            QuoteCount = GroupItem.ArticleCount.ToString();
            Sort = GroupItem.Sort.ToString();
        }
    }
}
