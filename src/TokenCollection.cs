/*
 * The tabs of the tabbed back office (Setting_TonkenCenter) in the order they were added, with an
 * item found by its token, ignoring case (the control lower-cases the token of the request). It also
 * names the tab of each back office page token (Index_Manager's), so that the links the views build
 * with xUrl stay in the tabs.
 */
using System;
using System.Collections.Generic;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 选项卡集合
    /// </summary>
    public class TokenCollection : List<TokenItem>
    {
        /// <summary>
        /// Token of the back office page (Resource/xml/MenuTabs.xml) → token of the tab showing the same view
        /// </summary>
        private static readonly Dictionary<string, string> TabTokens = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "", "ManagerList" }, { "AlbumList", "ManagerList" }, { "Album", "ManagerInfo" }, { "ImportExport", "ImportExport" },
            { "Categories", "Category" }, { "Tags", "Tags" }, { "Comments", "CommentList" }, { "CommentSettings", "CommentSettings" },
            { "Skin_Options", "Skin_Options" }, { "Skin_Skins", "Skin_Skins" }, { "Skin_Skin", "Skin_Skins" }, { "Skin_Install", "Skin_Theme" },
            { "Skin_Style", "Skin_Style" }, { "Effect_Options", "Effect_Options" }, { "Effect_List", "Effect_Effects" },
            { "Effect_Install", "Effect_Theme" }, { "Effect_Style", "Effect_Style" }, { "Setting", "Setting" }, { "AddThis", "AddThis" },
            { "License", "License" }
        };

        /// <summary>
        /// The tab token of a back office page token; null when no tab shows that view (e.g. SortAlbum, Library)
        /// </summary>
        public static string TabToken(string ManagerToken)
        {
            string token;
            return TabTokens.TryGetValue(ManagerToken ?? "", out token) ? token : null;
        }

        /// <summary>
        /// Whether an item has this token
        /// </summary>
        public bool ContainsKey(string Token)
        {
            return this[Token] != null;
        }

        /// <summary>
        /// The first item with this token; null when there is none
        /// </summary>
        public TokenItem this[string Token]
        {
            get
            {
                if (string.IsNullOrEmpty(Token)) return null;
                return Find(item => string.Equals(item.Token, Token, StringComparison.OrdinalIgnoreCase));
            }
        }
    }
}
