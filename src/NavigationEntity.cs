/*
 * The filter an album list is narrowed by (search, tag, category, day, month, author), for its title.
 */
namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 导航
    /// </summary>
    public class NavigationEntity
    {
        public bool IsView { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public int AuthorID { get; set; }
    }
}
