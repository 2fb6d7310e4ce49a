/*
 * An album author, for the author's picture and biography in the templates.
 */
namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 作者
    /// </summary>
    public class AuthorEntity
    {
        public int CreateUser { get; set; }
    }
}
