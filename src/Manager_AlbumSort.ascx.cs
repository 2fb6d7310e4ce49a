/*
 * Shows the module's published albums in a repeater and saves a new order for them when the page
 * posts back. On first load, Page_Load binds AlbumList to RepeaterAlbums, and
 * RepeaterAlbums_ItemDataBound fills each row's title, photo count and categories. On save,
 * cmdUpdate_Click calls SetDataItem. SetDataItem reads a JSON list of albums from the
 * nestable_output hidden field, turns list positions into Sort values and writes back only the
 * albums whose value changed. It then synchronizes the module and redirects back to the sort view.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;
using DotNetNuke.UI.Modules;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Exceptions;

namespace NorteNor.Modules.PhotoAlbums
{
    #region 相册排序
    /// <summary>
    /// 相册排序
    /// </summary>
    /// <remarks>
    /// </remarks>
    /// <history>
    /// </history>
    public partial class Manager_AlbumSort : basePortalModule
    {
        /// <summary>
        /// Starts as an empty ModuleInfo rather than null, so the Module getter relies on its
        /// ModuleID check to decide when to load the real record.
        /// </summary>
        private ModuleInfo _module = new ModuleInfo();
        private MessageTips mTips = new MessageTips();

        #region Base Method

        /// <summary>
        /// 基本模块信息
        /// </summary> 
        private static ModuleController controller = new ModuleController();
        public ModuleInfo Module
        {
            get
            {
                // Loads from ModuleController when there is no cached module or the cached one has
                // no positive ModuleID; later reads reuse the cached instance.
                if (this._module == null || this._module.ModuleID <= 0)
                {
                    this._module = controller.GetModule(ModuleId, TabId, false);
                }
                return this._module;
            }
        }
        public List<NorteNor_PhotoAlbums_Album> AlbumList
        {
            get
            {
                // Runs a fresh query on every access with no caching. Callers that need the same
                // list twice should copy it into a local first.
                return NorteNor_PhotoAlbums_Album.FindAllByModuleID(ModuleId, (int)EnumAlbumStatus.Published);
            }
        }
        private void BindDataToPage()
        {
            RepeaterAlbums.DataSource = AlbumList;
            RepeaterAlbums.DataBind();
        }
        private void SetDataItem()
        {
            // The client writes the reordered list into the hidden field. Its posted value is read
            // by the control's UniqueID, and an empty string is the default, which makes the
            // method do nothing.
            String jsonData = WebHelper.GetStringParam(Request, nestable_output.UniqueID, "");

            if (!String.IsNullOrEmpty(jsonData))
            {
                var jss = new JavaScriptSerializer();//引用JS序列化
                // The JSON must be an array of objects carrying at least ID. Their order in the
                // array is the new display order, first to last.
                var json_Albums = jss.Deserialize<List<NorteNor_PhotoAlbums_Album>>(jsonData);
                if (json_Albums != null && json_Albums.Count > 0)
                {
                    // Taken once so that every lookup in the loop searches the same list instead
                    // of querying again for each entry.
                    List<NorteNor_PhotoAlbums_Album> albums_list = AlbumList;
                    for (int i = 0; i < json_Albums.Count; i++)
                    {
                        var item = albums_list.Find(r => r.ID == json_Albums[i].ID);
                        // Gives earlier entries higher numbers, and the lowest value is 3. For
                        // example, with 3 entries the first gets 3-0+2=5, the second 4 and the
                        // third 3.
                        int sort = json_Albums.Count - i + 2;
                        // Skips IDs that are not among this module's published albums, and skips
                        // albums whose Sort already matches, so only changed rows are written.
                        if (item != null && item.ID > 0 && item.Sort != sort)
                        {
                            item.Sort = sort;
                            item.Update();
                        }
                    }
                }
            }
        }

        #endregion

        #region //窗体事件

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <history>
        /// </history>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Binds only on the first request. Postbacks such as the save button rely on the
                // redirect that follows to rebind.
                if (!this.IsPostBack)
                {
                    BindDataToPage();
                }

            }
            catch (Exception exc)  //模块失败时给出提示
            {
                DotNetNuke.Services.Exceptions.Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        /// <summary>
        /// 保存修改
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <history>
        /// </history>
        protected void cmdUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                // Order matters: the sort values are saved before the success tip and the module
                // sync. The redirect comes last because passing true ends the response.
                SetDataItem();
                mTips.LoadMessage("UpdateSettingsSuccess", EnumTips.Success, this, "");

                this.SynchronizeModule();
                Response.Redirect(this.xUrl("SortAlbum"), true);
            }
            catch (Exception exc)  //模块失败时给出提示
            {
                DotNetNuke.Services.Exceptions.Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        /// <summary>
        /// 返回
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <history>
        /// </history>
        protected void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Response.Redirect(this.xUrl(), true);
            }
            catch (Exception exc)  //模块失败时给出提示
            {
                DotNetNuke.Services.Exceptions.Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        protected void RepeaterAlbums_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows have no album data item, so only item and
            // alternating rows are filled.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                NorteNor_PhotoAlbums_Album dataItem = e.Item.DataItem as NorteNor_PhotoAlbums_Album;
                if (dataItem != null && dataItem.ID > 0)
                {
                    var Format = new TemplateFormat(this);//格式化输出
                    Literal liName = e.Item.FindControl("liName") as Literal;
                    // Titles longer than 50 characters are cut, with "..." appended.
                    liName.Text = WebHelper.leftx(dataItem.Title, 50, "...");
                    Literal liPhotos = e.Item.FindControl("liPhotos") as Literal;
                    // Runs one count query against the album-photo link table for each displayed
                    // album.
                    liPhotos.Text = NorteNor_PhotoAlbums_AlbumPhoto.FindCount("AlbumID", dataItem.ID).ToString();
                    Literal liCategories = e.Item.FindControl("liCategories") as Literal;
                    liCategories.Text = Format.ViewCategoriesToString(dataItem);
                }
            }
        }

        #endregion
    }

    #endregion
}
