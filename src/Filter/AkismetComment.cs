namespace NorteNor.Modules.PhotoAlbums.Filter
{
    /// <summary>
    /// 用于akismet服务器评论
    /// </summary>
    public class AkismetComment
    {
        /// <summary>
        /// 网站URL 必填
        /// </summary>
        public string Blog { get; set; }
        /// <summary>
        /// 评论者名称
        /// </summary>
        public string CommentAuthor { get; set; }
        /// <summary>
        /// 评论者Email
        /// </summary>
        public string CommentAuthorEmail { get; set; }
        /// <summary>
        /// 评论者URL
        /// </summary>
        public string CommentAuthorUrl { get; set; }
        /// <summary>
        /// 评论者IP地址 必填
        /// </summary>
        public string UserIp { get; set; }
        /// <summary>
        /// 评论内容
        /// </summary>
        public string CommentContent { get; set; }
        /// <summary>
        /// 评论类型 comment, trackback, or pingback
        /// </summary>
        public string CommentType { get; set; }
        /// <summary>
        /// 永久链接，内容的URL
        /// </summary>
        public string Permalink { get; set; }
        /// <summary>
        /// 评论者浏览器HTTP_REFERER ,评论从哪个URL发送过来的，如果为空，也发送过来
        /// </summary>
        public string Referrer { get; set; }
        /// <summary>
        /// 评论者浏览器USER_AGENT
        /// </summary>
        public string UserAgent { get; set; }
    }
}
