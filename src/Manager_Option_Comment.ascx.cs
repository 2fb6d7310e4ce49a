/*
 * Edits the module's comment settings and manages the per-module list of spam-filter services
 * shown in a grid. On first load, Page_Load fills the choice lists, selects saved values from
 * module settings, and binds the filter grid. Every setting is stored as a string in module
 * settings and read back with a fallback default when it is missing or empty. The enabled filter
 * is a module setting holding a filter row ID. RowDataBound uses that ID to decide which row is
 * checked and which API key and site URL fields to show, and SetDataItem saves those fields under
 * keys that end with the same ID.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using NorteNor.Modules.License2;
using NorteNor.Modules.License2.Business;
using DotNetNuke.Entities.Modules;
using System.Data;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Manager_Option_Comment 的摘要说明
    /// </summary>
    public partial class Manager_Option_Comment : basePortalModule
    {
        MessageTips mTips = new MessageTips();

        private static ModuleController controller = new ModuleController();

        #region Optional interfaces

        /// <summary>
        /// FilterServices
        /// </summary>
        public int PhotoAlbums_FilterServices
        {
            get
            {
                // Returns the ID of the enabled filter row, or 0 when the setting is missing or
                // empty; a value that is not numeric makes Convert.ToInt32 throw.
                return (Settings["PhotoAlbums_FilterServices"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_FilterServices"].ToString())) ? 0 : Convert.ToInt32(Settings["PhotoAlbums_FilterServices"]);
            }
        }

        #endregion

        #region Members and events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                try
                {
                    // BindPageItem has to run before BindDataItem, because values can only be
                    // selected in lists that already hold their items.
                    BindPageItem();
                    BindDataItem();
                    BindFilterList();
                }
                catch (Exception exc)
                {
                    ProcessModuleLoadException(exc);
                }
            }
        }

        protected void cmdUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                SetDataItem();
                // Passing false to Response.Redirect leaves the response running, so the code
                // after this call still completes.
                Response.Redirect(xUrl("CommentSettings"), false);
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }


        protected void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Response.Redirect(xUrl("Setting"), false);
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }


        protected void gvFilterServices_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The grid's data source is the filter entity list from BindFilterList, so each
                // DataItem is one filter row.
                NorteNor_PhotoAlbums_FilterServices dr = e.Row.DataItem as NorteNor_PhotoAlbums_FilterServices;

                ImageButton imbSwitch = e.Row.FindControl("imbEnabled") as ImageButton;
                ImageButton imbRefresh = e.Row.FindControl("imbRefresh") as ImageButton;
                // The chained assignment gives both image buttons the row's ID, which
                // imbEnabled_Command and imbRefresh_Command read back as CommandArgument.
                imbRefresh.CommandArgument = imbSwitch.CommandArgument = dr.ID.ToString();

                CheckBox cbEnabled = e.Row.FindControl("cbEnabled") as CheckBox;
                // Only the row whose ID equals the stored setting is checked. For example, with
                // setting "3", only the row with ID 3 is checked.
                cbEnabled.Checked = PhotoAlbums_FilterServices == dr.ID;

                imbSwitch.ImageUrl = cbEnabled.Checked ? string.Format("{0}Resource/images/Play.png", ModulePath) : string.Format("{0}Resource/images/Play_256.png", ModulePath);

                //Filter服务参数配置
                if (cbEnabled.Checked)
                {
                    
                    // These panels change only while the checked row is bound. When no row matches
                    // the setting, they keep their markup state.
                    FilterServicesPanel.Visible = dr.FilterName != "StopForumSpam";
                    palAkismetFilterApiKey.Visible = dr.FilterName == "AkismetFilter";

                    // Keys are built from the enabled filter ID, so ID 3 gives
                    // "PhotoAlbums_FilterServices_ApiKey_3". SetDataItem writes the same keys, so
                    // the values round-trip.
                    string settingKey_ApiKey = string.Format("PhotoAlbums_FilterServices_ApiKey_{0}", PhotoAlbums_FilterServices);
                    string settingKey_SiteURL = string.Format("PhotoAlbums_FilterServices_SiteURL_{0}", PhotoAlbums_FilterServices);

                    txtApiKey.Text = (Settings[settingKey_ApiKey] == null || string.IsNullOrEmpty(Settings[settingKey_ApiKey].ToString())) ? "YOUR_AKISMET_API_KEY" : Convert.ToString(Settings[settingKey_ApiKey]);
                    txtSiteURL.Text = (Settings[settingKey_SiteURL] == null || string.IsNullOrEmpty(Settings[settingKey_SiteURL].ToString())) ? string.Format("http://{0}", PortalAlias.HTTPAlias) : Convert.ToString(Settings[settingKey_SiteURL]);
                }
            }
        }

        protected void imbEnabled_Command(object sender, CommandEventArgs e)
        {
            try
            {
                // Stores the clicked row's ID as the enabled filter. Rebinding makes RowDataBound
                // recompute the checked row, the icons and the parameter panels.
                UpdateModuleSetting("PhotoAlbums_FilterServices", e.CommandArgument.ToString());
                BindFilterList();
                mTips.IsPostBack = true;
                mTips.LoadMessage("EnabledFilterServiceSuccess", EnumTips.Success, this, "");
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        protected void imbRefresh_Command(object sender, CommandEventArgs e)
        {
            try
            {
                // Zeroes the check, error and spam counters of the clicked filter, but only when a
                // row with a positive ID is found.
                NorteNor_PhotoAlbums_FilterServices entity = NorteNor_PhotoAlbums_FilterServices.FindByKeyForEdit(e.CommandArgument);
                if (entity != null && entity.ID > 0)
                {
                    // 重置计数信息
                    entity.CheckCount = 0;
                    entity.ErrorCount = 0;
                    entity.SpamCount = 0;
                    entity.Update();
                }

                BindFilterList();
                mTips.IsPostBack = true;
                mTips.LoadMessage("RefreshFilterServiceSuccess", EnumTips.Success, this, entity.FilterName);
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }
        #endregion

        #region Methods and functions
        /// <summary>
        /// 显示数据项
        /// </summary>
        private void BindDataItem()
        {
            // Defaults: 15 comments per page, login required 0, comments enabled 1, notification
            // 0, initial state 0, anti-spam 0.
            txtNumberComments.Text = (Settings["PhotoAlbums_NumberComments"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_NumberComments"].ToString())) ? "15" : Convert.ToString(Settings["PhotoAlbums_NumberComments"]);

            WebHelper.SelectedListByValue(rblLoginComment, (Settings["PhotoAlbums_LoginComment"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_LoginComment"].ToString())) ? 0 : Convert.ToInt32(Settings["PhotoAlbums_LoginComment"]));
            WebHelper.SelectedListByValue(rblEnabledComment, (Settings["PhotoAlbums_EnabledComment"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_EnabledComment"].ToString())) ? 1 : Convert.ToInt32(Settings["PhotoAlbums_EnabledComment"]));
            WebHelper.SelectedListByValue(rblCommentNotification, (Settings["PhotoAlbums_CommentNotification"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_CommentNotification"].ToString())) ? 0 : Convert.ToInt32(Settings["PhotoAlbums_CommentNotification"]));
            WebHelper.SelectedListByValue(ddlCommentInitialstate, (Settings["PhotoAlbums_CommentInitialstate"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_CommentInitialstate"].ToString())) ? 0 : Convert.ToInt32(Settings["PhotoAlbums_CommentInitialstate"]));
            WebHelper.SelectedListByValue(rblEnabledAnti_spamServices, (Settings["PhotoAlbums_EnabledAnti_spamServices"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_EnabledAnti_spamServices"].ToString())) ? 0 : Convert.ToInt32(Settings["PhotoAlbums_EnabledAnti_spamServices"]));

        }

        /// <summary>
        /// 保存设置信息路口
        /// </summary>
        private void SetDataItem()
        {
            //评论
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_NumberComments", txtNumberComments.Text.Trim());
            // Items[SelectedIndex] expects a selected item. With none, SelectedIndex is -1 and the
            // indexer throws, which cmdUpdate_Click catches.
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_LoginComment", rblLoginComment.Items[rblLoginComment.SelectedIndex].Value);
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_EnabledComment", rblEnabledComment.Items[rblEnabledComment.SelectedIndex].Value);
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_CommentNotification", rblCommentNotification.Items[rblCommentNotification.SelectedIndex].Value);
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_CommentInitialstate", ddlCommentInitialstate.Items[ddlCommentInitialstate.SelectedIndex].Value);

            //反垃圾服务接口
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_EnabledAnti_spamServices", rblEnabledAnti_spamServices.Items[rblEnabledAnti_spamServices.SelectedIndex].Value);

            //Filter服务参数配置
            controller.UpdateModuleSetting(ModuleId, string.Format("PhotoAlbums_FilterServices_ApiKey_{0}", PhotoAlbums_FilterServices), txtApiKey.Text);
            controller.UpdateModuleSetting(ModuleId, string.Format("PhotoAlbums_FilterServices_SiteURL_{0}", PhotoAlbums_FilterServices), txtSiteURL.Text);

            // Called after every setting above has been written.
            mTips.LoadMessage("UpdateSettingsSuccess", EnumTips.Success, this, "");
            SynchronizeModule();
        }

        /// <summary>
        /// 关联radiobutton,checkbox数据
        /// </summary>
        public void BindPageItem()
        {
            // The four yes/no lists take their items from EnumYesNo, and the initial-state
            // dropdown takes its items from EnumCommentStatus.
            WebHelper.BindList(rblLoginComment, typeof(EnumYesNo));
            WebHelper.BindList(rblEnabledComment, typeof(EnumYesNo));
            WebHelper.BindList(rblCommentNotification, typeof(EnumYesNo));
            WebHelper.BindList(rblEnabledAnti_spamServices, typeof(EnumYesNo));
            WebHelper.BindList(ddlCommentInitialstate, typeof(EnumCommentStatus));
        }

        /// <summary>
        /// 反垃圾服务接口
        /// </summary>
        public void BindFilterList()
        {
            // Loads this module's filter rows only, in ascending order. The count output is not
            // used afterwards.
            QueryParam qp = new QueryParam();
            qp.OrderType = (int)EnumOrderType.Asc;
            qp.Where.Add(new SearchParam("ModuleId", ModuleId, SearchType.Equal));
            int count = 0;
            var filters = NorteNor_PhotoAlbums_FilterServices.FindAll(qp, out count);
            // When the module has no filter rows, it inserts a default AkismetFilter row, makes it
            // the enabled filter, and redirects back to the comment settings page.
            if (filters == null || filters.Count <= 0)
            {
                NorteNor_PhotoAlbums_FilterServices filter = NorteNor_PhotoAlbums_FilterServices.NewFilterServices("AkismetFilter", "NorteNor.Modules.PhotoAlbums", "NorteNor.Modules.PhotoAlbums.Filter.AkismetFilter", this);
                filter.Insert();
                filters.Add(filter);
                //默认选中Akismet反垃圾服务
                UpdateModuleSetting("PhotoAlbums_FilterServices", filter.ID.ToString());

                Response.Redirect(xUrl("CommentSettings"), false);
            }
            // Binding raises RowDataBound once per filter row.
            gvFilterServices.DataSource = filters;
            gvFilterServices.DataBind();
        }

        #endregion



    }
}
