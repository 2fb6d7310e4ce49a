/*
 * Edits the module's sharing settings: a radio list of sharing tools shown as icons, an on/off
 * checkbox, a custom tool text and an AddThis profile ID, all stored as module settings. On first
 * load, BindPageItem fills the radio list and BindDataItem then selects and fills values from
 * Settings, so the list must exist before a value can be selected in it. Update writes the four
 * settings through the shared ModuleController, shows a success tip and redirects back to this
 * page; Cancel redirects to the Setting view.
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
    public partial class Manager_Option_AddThis : basePortalModule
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
            // Binding runs only on the first request; on postback the controls keep the values the
            // user entered, which cmdUpdate_Click then saves.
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
                // Passing false to Redirect lets the current request finish instead of aborting
                // the thread, so the catch below does not receive an abort.
                Response.Redirect(xUrl("AddThis"), false);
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
                Response.Redirect(xUrl("Setting"), false);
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
            txtCustomSharingTool.Text = !(Settings["PhotoAlbums_CustomSharingTool"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_CustomSharingTool"].ToString())) ? Convert.ToString(Settings["PhotoAlbums_CustomSharingTool"]) : "";
            // An unset or empty profile ID shows the placeholder text, and SetDataItem saves that
            // text as is if the user does not replace it.
            txtAddThisProfileID.Text = !(Settings["PhotoAlbums_AddThisProfileID"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_AddThisProfileID"].ToString())) ? Convert.ToString(Settings["PhotoAlbums_AddThisProfileID"]) : "YOUR_ADDTHIS_PROFILE_ID";

            // SetDataItem stores booleans as "True" or "False", which Convert.ToBoolean reads
            // back; with no stored value the tool is enabled.
            cbSharingToolEnable.Checked = !(Settings["PhotoAlbums_SharingToolEnable"] == null || string.IsNullOrEmpty(Settings["PhotoAlbums_SharingToolEnable"].ToString())) ? Convert.ToBoolean(Settings["PhotoAlbums_SharingToolEnable"]) : true;
            WebHelper.SelectedListByValue(rblSharingTool, Settings["PhotoAlbums_SharingTool"] != null && !(string.IsNullOrEmpty(Settings["PhotoAlbums_SharingTool"].ToString())) ? Convert.ToInt32(Settings["PhotoAlbums_SharingTool"]) : 1);
        }
        #endregion

        #region SetDataItem
        private void SetDataItem()
        {
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_CustomSharingTool", txtCustomSharingTool.Text.Trim());
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_AddThisProfileID", txtAddThisProfileID.Text.Trim());

            // The stored value is the selected item's Value, the enum number bound in
            // BindPageItem, which matches the Convert.ToInt32 read in BindDataItem.
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_SharingTool", rblSharingTool.Items[rblSharingTool.SelectedIndex].Value);
            controller.UpdateModuleSetting(ModuleId, "PhotoAlbums_SharingToolEnable", cbSharingToolEnable.Checked.ToString());

            mTips.LoadMessage("UpdateSettingsSuccess", EnumTips.Success, this, new string[] { "" });
            SynchronizeModule();
        }
        #endregion

        #region BindPageItem
        public void BindPageItem()
        {
            List<EnumEntity> SharingTool = EnumHelper.GetEnumList(typeof(EnumSharingTool));
            for (int i = 0; (i < SharingTool.Count); i++)
            {
                EnumSharingTool gType = (EnumSharingTool)SharingTool[i].Value;
                if (gType != EnumSharingTool.CustomButton)
                {
                    // Every tool except CustomButton is shown as an icon named after its enum
                    // text, e.g. text X becomes ModulePath + Resource/images/addthis/X.png;
                    // CustomButton keeps its plain text label.
                    SharingTool[i].Text = string.Format("<img src=\"{0}Resource/images/addthis/{1}.png\" alt='{1}' />", ModulePath, SharingTool[i].Text);
                }
            }
            WebHelper.BindList(rblSharingTool, SharingTool, "Text", "Value");
        }
        #endregion


    }
}
