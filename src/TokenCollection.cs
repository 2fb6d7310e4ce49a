/*
 * The tabs of the tabbed back office (Setting_TonkenCenter) in the order they were added, with an
 * item found by its token, ignoring case (the control lower-cases the token of the request).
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
