/*
 * One tab of the tabbed back office (Setting_TonkenCenter, DNN control key "Manager"): its token, its
 * title, the control it loads (an .ascx of the module folder), the URL parameters of its link
 * ("Token=" plus the token, and the comment status the comment list filters by for the comment
 * tokens), the item that names the tab in the tab strip, and the child links shown above its content.
 */
using System;
using System.Collections.Generic;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 选项卡条目
    /// </summary>
    public class TokenItem
    {
        /// <summary>
        /// The status (EnumCommentStatus) the comment list (Manager_CommentList, parameter Status) shows for a comment token
        /// </summary>
        private static readonly Dictionary<string, int> CommentStatus = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "CommentPending", (int)EnumCommentStatus.Pending }, { "CommentList", (int)EnumCommentStatus.Approved }, { "CommentSpam", (int)EnumCommentStatus.Spam }
        };

        public TokenItem()
        {
            Token = "";
            Title = "";
            Src = "";
            UrlItems = new string[0];
            ChildList = new List<TokenItem>();
        }

        public TokenItem(string _Token, string _Title, string _Src)
        {
            Token = _Token;
            Title = _Title;
            Src = _Src;
            UrlItems = CommentStatus.ContainsKey(_Token ?? "") ? new string[] { "Token=" + _Token, "Status=" + CommentStatus[_Token] } : new string[] { "Token=" + _Token };
            ChildList = new List<TokenItem>();
        }

        /// <summary>
        /// Key of the tab, compared without case
        /// </summary>
        public string Token { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// The control the tab loads, such as Setting_ManagerList.ascx
        /// </summary>
        public string Src { get; set; }

        /// <summary>
        /// "name=value" parameters of the tab's link
        /// </summary>
        public string[] UrlItems { get; set; }

        /// <summary>
        /// The item the tab strip shows for this area; null: this item itself
        /// </summary>
        public TokenItem ThisItem { get; set; }

        /// <summary>
        /// The links shown above the tab's content
        /// </summary>
        public List<TokenItem> ChildList { get; set; }
    }
}
