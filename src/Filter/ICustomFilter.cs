/*
 * A comment spam filter the album page loads by reflection from the DllName and ClassName of the
 * module's chosen filter service row. The page sets ModuleID, then calls Check on a newly posted
 * comment; the back office reports a comment's final status back through Report.
 */
namespace NorteNor.Modules.PhotoAlbums.Filter
{
    /// <summary>
    /// 垃圾评论过滤器
    /// </summary>
    public interface ICustomFilter
    {
        /// <summary>
        /// Module whose settings (service key, site URL) the filter uses
        /// </summary>
        int ModuleID { get; set; }

        /// <summary>
        /// 是否转交下一个过滤器: true when the last checked comment should go on to the next filter
        /// </summary>
        bool FallThrough { get; }

        /// <summary>
        /// Prepares the filter for ModuleID; false when its service refuses the settings
        /// </summary>
        bool Initialize();

        /// <summary>
        /// 检测垃圾评论: true for spam, false for a clean comment
        /// </summary>
        bool Check(NorteNor_PhotoAlbums_Comments comment);

        /// <summary>
        /// Reports a comment back to the service: approved ones as ham, the others as spam
        /// </summary>
        void Report(NorteNor_PhotoAlbums_Comments comment);
    }
}
