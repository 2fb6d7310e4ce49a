/*
 * Source of child lookups for DropDownTree: given a parent key and the module's categories, it gives
 * the children of that parent as key (category ID) and name pairs, in list order. DropDownTree disposes
 * it at the end of a bind.
 */
using System;
using System.Collections.Generic;

namespace NorteNor.Modules.PhotoAlbums.WebControls
{
    public interface IDropDownTree : IDisposable
    {
        /// <summary>
        /// The children of parentID among dts, keyed by category ID, with the category name as value
        /// </summary>
        Dictionary<string, string> GetChildCategory(string parentID, List<NorteNor_PhotoAlbums_Categorys> dts);
    }
}
