/*
 * Edits the module's general display, feed, avatar, sitemap, search and manager-access settings,
 * each stored as a string module setting. On first load, BindPageItem fills the lists (feed
 * excerpt, avatar rating, default avatar, author display, sitemap change frequency, sort order,
 * and the roles and users granted module access) and shows the sitemap link. BindDataItem then
 * selects or fills each control from Settings, falling back to a default when a setting is
 * missing. Update writes every control back with the shared ModuleController, shows a success tip
 * and redirects to the Setting view; Cancel redirects to the URL xUrl builds with no view name.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Configuration;

using DotNetNuke.Entities.Users;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Settings;
using DotNetNuke.Services.FileSystem;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Services.Exceptions;

namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Options : basePortalModule
    {
        readonly MessageTips mTips = new MessageTips();
        /// <summary>
        /// The field is static, so one ModuleController is shared by every instance of this
        /// control.
        /// </summary>
        static ModuleController controller = new ModuleController();

        #region Page_Load
        /// <summary>
        /// Page_Load Events
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // BindPageItem must run before BindDataItem, because selecting a list item by value or
            // text needs the items to be bound first; both run only on the first request, so
            // postbacks keep the user's edits.
            if (!IsPostBack)
            {
                try
                {
                    BindPageItem();
                    BindDataItem();
                }
                catch (Exception exc) //Module failed to load
                {
                    ProcessModuleLoadException(exc);
                }
            }
        }
        #endregion


        #region  cmdUpdate_Click

        protected void cmdUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                SetDataItem();
                // After saving, control goes to the Setting view; Redirect with false does not
                // abort the request.
                Response.Redirect(xUrl("Setting"), false);
            }
            catch (Exception exc) //Module failed to load
            {
                //Module failed to load
                ProcessModuleLoadException(exc);
            }
        }

        #endregion

        #region  cmdCancel_Click

        protected void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Response.Redirect(xUrl(), false);
            }
            catch (Exception exc) //Module failed to load
            {
                //Module failed to load
                ProcessModuleLoadException(exc);
            }

        }
        #endregion

        #region BindDataItem
        private void BindDataItem()
        {
            // Each field falls back to its default when the setting is null or empty; here the
            // page size defaults to 10.
            txtPageSize.Text = !(Settings["PhotoAlbums_PageSize"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_PageSize"].ToString())) ? Convert.ToString(Settings["PhotoAlbums_PageSize"]) : "10";
            txtAlbumPageSize.Text = !(Settings["PhotoAlbums_AlbumPageSize"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_AlbumPageSize"].ToString())) ? Convert.ToString(Settings["PhotoAlbums_AlbumPageSize"]) : "10";
            cbEnablePingService.Checked = !(Settings["PhotoAlbums_EnablePingService"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_EnablePingService"].ToString())) ? Convert.ToBoolean(Settings["PhotoAlbums_EnablePingService"]) : false;
            // The ping service is off by default, and a blog search ping endpoint is filled in as
            // the default address.
            txtPingService.Text = !(Settings["PhotoAlbums_PingService"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_PingService"].ToString())) ? Convert.ToString(Settings["PhotoAlbums_PingService"]) : "http://blogsearch.google.com/ping/RPC2";

            txtFeedSize.Text = !(Settings["PhotoAlbums_FeedSize"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_FeedSize"].ToString())) ? Convert.ToString(Settings["PhotoAlbums_FeedSize"]) : "10";

            txtAvatarSize.Text = !(Settings["PhotoAlbums_AvatarSize"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_AvatarSize"].ToString())) ? Convert.ToString(Settings["PhotoAlbums_AvatarSize"]) : "62";

            txtSitemapSize.Text = !(Settings["PhotoAlbums_SitemapSize"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_SitemapSize"].ToString())) ? Convert.ToString(Settings["PhotoAlbums_SitemapSize"]) : "3000";
            txtSitemapPriority.Text = !(Settings["PhotoAlbums_SitemapPriority"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_SitemapPriority"].ToString())) ? Convert.ToString(Settings["PhotoAlbums_SitemapPriority"]) : "0.5";

            // List-backed settings are stored as the enum number and selected by value; Summary is
            // the default feed excerpt.
            WebHelper.SelectedListByValue(rblFeedExcerpt, !(Settings["PhotoAlbums_FeedExcerpt"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_FeedExcerpt"].ToString())) ? Convert.ToInt32(Settings["PhotoAlbums_FeedExcerpt"]) : (int)EnumFeedArticle.Summary);
            WebHelper.SelectedListByValue(rblAvatarRating, !(Settings["PhotoAlbums_AvatarRating"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_AvatarRating"].ToString())) ? Convert.ToInt32(Settings["PhotoAlbums_AvatarRating"]) : (int)EnumAvatarRating.G);
            WebHelper.SelectedListByValue(rblDefaultAvatar, !(Settings["PhotoAlbums_DefaultAvatar"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_DefaultAvatar"].ToString())) ? Convert.ToInt32(Settings["PhotoAlbums_DefaultAvatar"]) : (int)EnumDefaultAvatar.mm);
            // Only a null setting falls back to Yes here; any stored value goes straight through
            // Convert.ToInt32.
            WebHelper.SelectedListByValue(rblDisplayAuthor, Settings["PhotoAlbums_DisplayAuthor"] != null ? Convert.ToInt32(Settings["PhotoAlbums_DisplayAuthor"]) : (int)EnumYesNo.Yes);

            // Change frequency is matched by item text, not value, because SetDataItem saves the
            // selected item's Text; the default is "daily".
            WebHelper.SelectedListByText(ddlSitemapChangefreq, Settings["PhotoAlbums_SitemapChangefreq"] != null && !(string.IsNullOrEmpty(Settings["PhotoAlbums_SitemapChangefreq"].ToString())) ? Convert.ToString(Settings["PhotoAlbums_SitemapChangefreq"]) : "daily");

            WebHelper.SelectedListByValue(ddlSortby, Settings["PhotoAlbums_Sortby"] != null && !(string.IsNullOrEmpty(Settings["PhotoAlbums_Sortby"].ToString())) ? Convert.ToInt32(Settings["PhotoAlbums_Sortby"]) : (int)EnumSortby.Default);

            cbArticleCheck.Checked = !(Settings["PhotoAlbums_ArticleCheck"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_ArticleCheck"].ToString())) ? Convert.ToBoolean(Settings["PhotoAlbums_ArticleCheck"]) : true;

            cbDisplayAlbumCover.Checked = !(Settings["PhotoAlbums_DisplayAlbumCover"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_DisplayAlbumCover"].ToString())) ? Convert.ToBoolean(Settings["PhotoAlbums_DisplayAlbumCover"]) : true;

            // Manager access is stored as one comma-joined string such as ",role:Admins,user:5",
            // built in SetDataItem.
            string dbManagerModule = Settings["PhotoAlbums_ManagerModule"] != null && !(string.IsNullOrEmpty(Settings["PhotoAlbums_ManagerModule"].ToString())) ? Convert.ToString(Settings["PhotoAlbums_ManagerModule"]) : "";
            for (int i = 0; (i < cblManagerModule.Items.Count); i++)
            {
                // Appending a comma to the stored string lets every entry, including the last, be
                // found as ",value,": ",role:Admins,user:5" becomes ",role:Admins,user:5,", so
                // both ",role:Admins," and ",user:5," match. A stored user:50 does not select the
                // item user:5.
                if (string.Format("{0},", dbManagerModule).IndexOf(string.Format(",{0},", cblManagerModule.Items[i].Value)) >= 0) cblManagerModule.Items[i].Selected = true;
            }


            cbSearchable.Checked = !(Settings["PhotoAlbums_Searchable"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_Searchable"].ToString())) ? Convert.ToBoolean(Settings["PhotoAlbums_Searchable"]) : true;

            txtSearchableCount.Text = !(Settings["PhotoAlbums_SearchableCount"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_SearchableCount"].ToString())) ? Convert.ToString(Settings["PhotoAlbums_SearchableCount"]) : "10000000";
        }
        #endregion

        #region SetDataItem
        private void SetDataItem()
        {
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_PageSize", txtPageSize.Text.Trim());
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_AlbumPageSize", txtAlbumPageSize.Text.Trim());
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_EnablePingService", cbEnablePingService.Checked.ToString());
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_PingService", txtPingService.Text.Trim());
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_FeedSize", txtFeedSize.Text.Trim());
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_SitemapSize", txtSitemapSize.Text.Trim());
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_SitemapPriority", txtSitemapPriority.Text.Trim());
            // Change frequency is saved by Text to match the SelectedListByText read in
            // BindDataItem; the other lists save the item Value.
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_SitemapChangefreq", ddlSitemapChangefreq.Items[ddlSitemapChangefreq.SelectedIndex].Text);
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_FeedExcerpt", rblFeedExcerpt.Items[rblFeedExcerpt.SelectedIndex].Value);
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_AvatarRating", rblAvatarRating.Items[rblAvatarRating.SelectedIndex].Value);
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_DefaultAvatar", rblDefaultAvatar.Items[rblDefaultAvatar.SelectedIndex].Value);
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_AvatarSize", txtAvatarSize.Text.Trim());
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_DisplayAuthor", rblDisplayAuthor.Items[rblDisplayAuthor.SelectedIndex].Value);
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_ArticleCheck", cbArticleCheck.Checked.ToString());
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_DisplayAlbumCover", cbDisplayAlbumCover.Checked.ToString());
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_Sortby", ddlSortby.Items[ddlSortby.SelectedIndex].Value);
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_SearchableCount", txtSearchableCount.Text.Trim());
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_Searchable", cbSearchable.Checked.ToString());

            // Each selected item adds a comma plus its value, so the result starts with a comma,
            // e.g. ",role:Admins,user:5"; with nothing selected an empty string is saved.
            String ManagerModule = string.Empty;
            for (int i = 0; (i < cblManagerModule.Items.Count); i++)
            {
                if (cblManagerModule.Items[i].Selected) ManagerModule = string.Format("{0},{1}", ManagerModule, cblManagerModule.Items[i].Value);
            }
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_ManagerModule", ManagerModule);


            // The success tip is set only after all settings are written; an exception in any
            // write skips it and goes to the catch in cmdUpdate_Click, which also skips the
            // redirect.
            mTips.LoadMessage("UpdateSettingsSuccess", EnumTips.Success, this,new string[] { "" });
            SynchronizeModule();
        }
        #endregion

        #region BindPageItem
        public void BindPageItem()
        {
            WebHelper.BindList(rblFeedExcerpt, typeof(EnumFeedArticle));
            // Avatar rating binds through a DataTable view from EnumHelper, while feed excerpt and
            // author display bind from the enum type directly.
            WebHelper.BindList(rblAvatarRating, EnumHelper.GetEnumTable(typeof(EnumAvatarRating)).DefaultView, "Text", "Value");
            WebHelper.BindList(rblDisplayAuthor, typeof(EnumYesNo));

            List<EnumEntity> defaultAvatar = EnumHelper.GetEnumList(typeof(EnumDefaultAvatar));
            for (int i = 0; (i < defaultAvatar.Count); i++)
            {
                EnumDefaultAvatar gType = (EnumDefaultAvatar)defaultAvatar[i].Value;
                // Each default-avatar option gets a 32-pixel Gravatar preview whose d parameter is
                // the enum member name, followed by the option's text; the item value stays the
                // enum number.
                defaultAvatar[i].Text = string.Format("<img src=\"http://www.gravatar.com/avatar/00000000000000000000000000000000?d={0}&s=32\" /> {1}",
                    gType.ToString(),
                    defaultAvatar[i].Text);
            }
            WebHelper.BindList(rblDefaultAvatar, defaultAvatar, "Text", "Value");



            List<KeyValueEntity> UserList = new List<KeyValueEntity>();

            // The manager list is bound only when the module has permissions; otherwise
            // cblManagerModule stays empty and BindDataItem selects nothing.
            if (ModuleConfiguration.ModulePermissions != null && ModuleConfiguration.ModulePermissions.Count > 0)
            {
                foreach (DotNetNuke.Security.Permissions.PermissionInfoBase pi in ModuleConfiguration.ModulePermissions)
                {
                    // Only permissions with AllowAccess set are listed, and each role or user
                    // appears once even if it holds several permissions.
                    if (pi.AllowAccess)
                    {
                        // The duplicate test compares each listed value, ignoring case, with both
                        // this permission's role key and its user key.
                        if (!UserList.Exists(r => r.Value.ToString().ToLower() == string.Format("role:{0}", pi.RoleName).ToLower() ||
                            r.Value.ToString().ToLower() == string.Format("user:{0}", pi.UserID).ToLower()))
                        {
                            // A UserID of -1 is treated as a role permission and listed as
                            // "role:Name"; otherwise the user is listed by ID, as in "user:5",
                            // with the username shown in the label.
                            if (pi.UserID == -1)
                            {
                                UserList.Add(new KeyValueEntity(string.Format("role: {0}", pi.RoleName), string.Format("role:{0}", pi.RoleName)));
                            }
                            else
                            {
                                UserList.Add(new KeyValueEntity(string.Format("user: {0}", pi.Username), string.Format("user:{0}", pi.UserID)));
                            }
                        }
                    }
                }
                WebHelper.BindList(cblManagerModule, UserList, "Key", "Value");
            }




            //自定义Sitemap地址
            TemplateFormat formatIO = new TemplateFormat(this);
            string url = formatIO.GoSitemapUrl();
            if (url.ToLower().IndexOf("http://") < 0)
            {
                url = string.Format("http://{0}{1}", WebHelper.GetHomeUrl(), url);
            }
            // The link shows the URL as its own text and opens in a new window.
            liSitemapUrl.Text = string.Format("<a href=\"{0}\" title=\"sitemap url\" target=\"_blank\">{0}</a>  ", url);

            // These two lists are bound here so BindDataItem can later select their stored values.
            WebHelper.BindList(ddlSitemapChangefreq, typeof(EnumSitemapChangefreq));

            WebHelper.BindList(ddlSortby, typeof(EnumSortby));
        }
        #endregion
    }
}
