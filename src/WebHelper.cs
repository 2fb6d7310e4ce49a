using System.Web.UI.WebControls;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Helpers for web controls
    /// </summary>
    public static class WebHelper
    {
        /// <summary>
        /// Selects the item of the list whose value is the given one; no such item leaves nothing selected
        /// </summary>
        public static void SelectedListByValue(ListControl list, object value)
        {
            list.ClearSelection();
            ListItem item = list.Items.FindByValue(value.ToString());
            if (item != null)
                item.Selected = true;
        }
    }
}
