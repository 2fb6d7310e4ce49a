/*
 * Supplies category data to a DropDownTree: given a parent id as a string, it returns the direct
 * child categories as id-to-name pairs.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorteNor.Modules.PhotoAlbums.WebControls
{
    public class CategoryDropDownTree : NorteNor.Modules.PhotoAlbums.WebControls.IDropDownTree, IDisposable
    {
        public Dictionary<string, string> GetChildCategory(string parentID, List<NorteNor_PhotoAlbums_Categorys> dts)
        {
            Dictionary<string, string> KVList = new Dictionary<string, string>();
            if ((dts != null) && (dts.Count > 0))
            {
                // The parent id is matched as a string against ParentID.ToString(), so "0" selects
                // categories whose ParentID is 0. Nothing is returned when the list is null or
                // empty.
                List<NorteNor_PhotoAlbums_Categorys> PaCategorysList = dts.FindAll(M => M.ParentID.ToString() == parentID);
                if (PaCategorysList != null && PaCategorysList.Count > 0)
                {
                    for (int i = 0; i < PaCategorysList.Count; i++)
                    {
                        // Keys are category IDs as strings, so two categories with the same ID in
                        // the list would make Add throw.
                        KVList.Add(Convert.ToString(PaCategorysList[i].ID), PaCategorysList[i].Name);
                    }
                }
            }
            return KVList;
        }


        public DropDownTree DropDownTree
        {
            // Each read creates a new DropDownTree wrapped around this provider.
            get { return new DropDownTree(this); }
        }

        public void Dispose()
        {
        }
    }



}
