/*
 * Edits the module's SEO settings: friendly URLs, SEO titles and the URL parameter name. On first
 * load, both yes/no lists get their items, and the saved values are then selected or shown. Update
 * writes the three values to module settings and redirects to the SEO settings page. Cancel only
 * redirects back to the general settings page.
 */
using System;
using NorteNor.Modules.License2;
using NorteNor.Modules.License2.Business;
using DotNetNuke.Entities.Modules;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Manager_Option_SEO 的摘要说明
    /// </summary>
    public partial class Manager_Option_SEO : basePortalModule
    {
        MessageTips mTips = new MessageTips();

        private static ModuleController controller = new ModuleController();

        #region Members and events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                try
                {
                    // Items must exist before BindDataItem can select values in these lists.
                    BindPageItem();
                    BindDataItem();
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
                Response.Redirect(xUrl("SEOSettings"), false);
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

        #endregion

        #region Methods and functions
        /// <summary>
        /// 显示数据项
        /// </summary>
        private void BindDataItem()
        {
            // When a setting is missing or empty, both options default to EnumYesNo.Yes and the
            // URL parameter name defaults to "ID".
            WebHelper.SelectedListByValue(rblFriendlyUrl, (Settings["PhotoAlbums_FriendlyUrl"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_FriendlyUrl"].ToString())) ? (int)EnumYesNo.Yes : Convert.ToInt32(Settings["PhotoAlbums_FriendlyUrl"]));
            WebHelper.SelectedListByValue(rblSeoTitle, (Settings["PhotoAlbums_SeoTitle"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_SeoTitle"].ToString())) ? (int)EnumYesNo.Yes : Convert.ToInt32(Settings["PhotoAlbums_SeoTitle"]));
            txtUrlParameterName.Text = (Settings["PhotoAlbums_Seo_UrlParameterName"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_Seo_UrlParameterName"].ToString())) ? "ID" : Convert.ToString(Settings["PhotoAlbums_Seo_UrlParameterName"]);
        }


        /// <summary>
        /// 保存设置信息路口
        /// </summary>
        private void SetDataItem()
        {
            //SEO
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_Seo_UrlParameterName", txtUrlParameterName.Text.Trim());
            // These lines read the selected item's value, so each list needs a selection. An
            // unselected list has SelectedIndex -1, which throws, and cmdUpdate_Click catches the
            // exception.
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_SeoTitle", rblSeoTitle.Items[rblSeoTitle.SelectedIndex].Value);
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_FriendlyUrl", rblFriendlyUrl.Items[rblFriendlyUrl.SelectedIndex].Value);

            mTips.LoadMessage("UpdateSettingsSuccess", EnumTips.Success, this, "");
            // Runs after all three settings have been stored.
            SynchronizeModule();
        }

        /// <summary>
        /// 关联radiobutton,checkbox数据
        /// </summary>
        public void BindPageItem()
        {
            WebHelper.BindList(rblSeoTitle, typeof(EnumYesNo));
            WebHelper.BindList(rblFriendlyUrl, typeof(EnumYesNo));
        }
        #endregion
    }
}
