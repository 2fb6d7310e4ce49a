/*
 * The back office menu of Resource/xml/MenuTabs.xml (or DashBoardMenuTabs.xml) in file order, with
 * its items found by token (ignoring case, as Index_Manager lower-cases the token of the request)
 * and the items under a parent token.
 */
using System;
using System.Collections.Generic;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 菜单集合
    /// </summary>
    public class MenuTabCollection : List<MenuTabItem>
    {
        /// <summary>
        /// Whether an item has this token
        /// </summary>
        public bool ContainsKey(string Token)
        {
            return Find(Token) != null;
        }

        /// <summary>
        /// The first item with this token; null when there is none
        /// </summary>
        public MenuTabItem this[string Token]
        {
            get { return Find(Token); }
        }

        /// <summary>
        /// The items whose parent is this token, in file order
        /// </summary>
        public List<MenuTabItem> FindByParent(string ParentToken)
        {
            return FindAll(item => !string.IsNullOrEmpty(ParentToken) && string.Equals(item.Parent, ParentToken, StringComparison.OrdinalIgnoreCase));
        }

        private MenuTabItem Find(string Token)
        {
            if (string.IsNullOrEmpty(Token)) return null;
            return base.Find(item => string.Equals(item.Token, Token, StringComparison.OrdinalIgnoreCase));
        }
    }
}
