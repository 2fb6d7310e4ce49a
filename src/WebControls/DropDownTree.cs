/*
 * Fills a list control with a category tree by walking the categories breadth first from a start
 * parent, one item per category. Each item's text is a box-drawing prefix from GetPreFix followed
 * by the category title, and its value is the category key. Child lookups go through the
 * IDropDownTree given to the constructor. Categories with children are queued with their prefix,
 * so their own children are later inserted right after them.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using NorteNor.Modules.PhotoAlbums;

namespace NorteNor.Modules.PhotoAlbums.WebControls
{
    public sealed class DropDownTree
    {
        /// <summary>
        /// Source of child lookups. It is disposed at the end of a bind when autoDispose is true,
        /// and every shorter overload passes true.
        /// </summary>
        private IDropDownTree _DropDownTree;

        public DropDownTree(IDropDownTree dropDownTree)
        {
            this._DropDownTree = dropDownTree;
        }

        #region  获取文件头
        private string GetPreFix(bool isLast, bool hasChild, string parentString)
        {
            string html = string.Empty;
            if (!string.IsNullOrEmpty(parentString))
            {
                parentString = parentString.Remove(parentString.Length - 1).Replace("├", "│").Replace("└", "　");
                html += parentString;
            }
            if (isLast)
            {
                html += "└";
            }
            else
            {
                html += "├";
            }
            if (hasChild)
            {
                html += "┬";
            }
            else
            {
                html += "─";
            }
            return html;
        }
        #endregion


        /// <summary>
        /// 为下拉列表绑定类别(推荐)
        /// </summary>
        /// <param name="listControl">下拉列表</param>
        /// <param name="removeID">要排除的CategoryID</param>
        /// <param name="parentID">父级类别ID</param>
        /// <param name="autoDispose">自动回收IDropDownTree资源</param>
        /// <param name="Dt">栏目集合，例如：TreeCategory = CategoryRepository.GetCategoryRepository.GetTreeNodesCategory.ToList();</param>
        public void BindToDropDownList(ListControl listControl, string removeID, string parentID, bool autoDispose, List<NorteNor_PhotoAlbums_Categorys> Dt)
        {
            if (listControl != null)
            {
                ListItem li = null;
                string PKID = parentID;
                string TitlePreFix = string.Empty;
                string lastPreFix = string.Empty;
                bool isTrue = true;
                Queue<string> queue = new Queue<string>();
                Queue<string> pqueue = new Queue<string>();
                // Insert position for the next item. It stays 0 only while the list is empty.
                int parentKeyIndex = 0;
                while (isTrue)
                {
                    int i = 1;
                    Dictionary<string, string> children = _DropDownTree.GetChildCategory(PKID, Dt);
                    if (children != null && children.Count > 0)
                    {
                        // Removing the excluded key before the loop keeps it from being listed or
                        // queued, so its whole subtree is left out. It also makes the last-sibling
                        // test below count only the remaining siblings.
                        if (!string.IsNullOrEmpty(removeID) && children.ContainsKey(removeID))
                            children.Remove(removeID);
                        foreach (KeyValuePair<string, string> dic in children)
                        {
                            Dictionary<string, string> dic2 = _DropDownTree.GetChildCategory(dic.Key, Dt);
                            if (dic2 != null && dic2.Count > 0)
                            {
                                // The prefix is queued next to the key so that key's children are
                                // built from it later.
                                TitlePreFix = GetPreFix(i == children.Count, true, lastPreFix);
                                li = new ListItem(TitlePreFix + dic.Value, dic.Key);
                                queue.Enqueue(dic.Key);
                                pqueue.Enqueue(TitlePreFix);
                            }
                            else
                            {
                                TitlePreFix = GetPreFix(i == children.Count, false, lastPreFix);
                                li = new ListItem(TitlePreFix + dic.Value, dic.Key);
                            }
                            if (listControl.Items.Count != 0)
                            {
                                if (string.IsNullOrEmpty(PKID))
                                {
                                    // With an empty parent key, each item goes one place after the
                                    // previous one.
                                    parentKeyIndex = parentKeyIndex + 1;
                                }
                                else
                                {
                                    // Places the i-th child (1-based) right after its parent's
                                    // item. At the root, parent "0" matches a placeholder valued
                                    // "0", such as CustDropDownList's at index 0, so children go
                                    // to 1, 2, 3. With no item valued "0", IndexOf gives -1 and
                                    // they go to 0, 1, 2.
                                    parentKeyIndex = listControl.Items.IndexOf(listControl.Items.FindByValue(PKID)) + i;
                                }
                            }
                            listControl.Items.Insert(parentKeyIndex, li);
                            i++;
                        }
                        if (queue.Count > 0)
                        {
                            PKID = queue.Dequeue();
                            lastPreFix = pqueue.Dequeue();
                        }
                        else
                        {
                            isTrue = false;
                        }
                    }
                    else
                    {
                        // Only keys whose lookup returned children are queued, so this is reached
                        // when the start parent has no children, and the list is then left
                        // unchanged.
                        break;
                    }
                }
                if (autoDispose)
                    _DropDownTree.Dispose();
            }
        }

        /// <summary>
        /// 为下拉列表绑定类别([从根级目录开始绑定]推荐)
        /// </summary>
        /// <param name="listControl">下拉列表</param>
        /// <param name="Dt">栏目集合，例如：TreeCategory = CategoryRepository.GetCategoryRepository.GetTreeNodesCategory.ToList();</param>
        public void BindToDropDownList(ListControl listControl, List<NorteNor_PhotoAlbums_Categorys> Dt)
        {
            // Binds the whole tree under parent key "0" and excludes nothing.
            BindToDropDownList(listControl, string.Empty, "0", true, Dt);
        }

        /// <summary>
        /// 为DropDownList绑定类别([从根级目录开始绑定]推荐)
        /// </summary>
        /// <param name="listControl">下拉列表</param>
        /// <param name="Dt">栏目集合，例如：TreeCategory = CategoryRepository.GetCategoryRepository.GetTreeNodesCategory.ToList();</param>
        public void BindToDropDownList(DropDownList listControl, string removeID, List<NorteNor_PhotoAlbums_Categorys> Dt)
        {
            BindToDropDownList(listControl, removeID, "0", true, Dt);
        }

        /// <summary>
        /// 为下拉列表绑定类别(推荐)
        /// </summary>
        /// <param name="listControl">下拉列表</param>
        /// <param name="removeID">要排除的CategoryID</param>
        /// <param name="parentID">父级类别ID</param>
        /// <param name="Dt">栏目集合，例如：TreeCategory = CategoryRepository.GetCategoryRepository.GetTreeNodesCategory.ToList();</param>
        public void BindToDropDownList(ListControl listControl, string removeID, string parentID, List<NorteNor_PhotoAlbums_Categorys> Dt)
        {
            BindToDropDownList(listControl, removeID, parentID, true, Dt);
        }
    }
}
