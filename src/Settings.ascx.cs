/*
 * Settings page that lets an editor point this module at another module of the same kind in the
 * portal. BindModules fills ddlModule on the first load with every non-deleted instance the
 * current user can edit, labelled by tab path and title, and selects the stored pair.
 * UpdateSettings stores the chosen "TabID-ModuleID" pair as two module settings, which
 * Settings_TabID and Settings_ModuleID read back. Those properties fall back to this module's own
 * TabId and ModuleId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DotNetNuke.Common;
using DotNetNuke.Services.FileSystem;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Entities.Users;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Security;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.UI.Utilities;
using DotNetNuke.Security.Roles;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 文件控件的编译类
    /// </summary>
    public class Settings : DotNetNuke.Entities.Modules.ModuleSettingsBase
    {
        #region Controls

        protected UserControl plModule;
        protected DropDownList ddlModule;

        #endregion

        #region Properties

         /// <summary>
         /// Stored target module ID, converted from the setting string; this module's own ModuleId
         /// until a choice is saved.
         /// </summary>
         public int Settings_ModuleID
        {
            get
            {
                return Settings["PhotoAlbums_ModuleID"] != null ? Convert.ToInt32(Settings["PhotoAlbums_ModuleID"]) : ModuleId;
            }
        }

        /// <summary>
        /// Stored target tab ID; defaults to this module's own TabId.
        /// </summary>
        public int Settings_TabID
        {
            get
            {
                return Settings["PhotoAlbums_TabID"] != null ? Convert.ToInt32(Settings["PhotoAlbums_TabID"]) : TabId;
            }
        }

        #endregion

        #region Base Method

        /// <summary>
        /// LoadSettings加载
        /// </summary>
        public override void LoadSettings()
        {
            try
            {
                // The list is filled only on the first load, so a postback keeps the user's
                // selection for UpdateSettings to read.
                if (!IsPostBack)
                {
                    BindModules();
                }
            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        private void BindModules()
        {
            DesktopModuleController objDesktopModuleController = new DesktopModuleController();
            // Finds the desktop module by its registered name; if it is missing, the dropdown
            // stays empty and UpdateSettings writes nothing.
            DesktopModuleInfo Info = objDesktopModuleController.GetDesktopModuleByModuleName("NorteNor.PhotoAlbums");

            if (Info != null)
            {
                TabController objTabController = new TabController();


                ArrayList objArrayList = objTabController.GetTabs(this.PortalId);
                foreach (TabInfo Tab in objArrayList)
                {
                    if (Tab != null)
                    {
                        if (!Tab.IsDeleted)
                        {
                            ModuleController objModuleController = new ModuleController();
                            Dictionary<int, ModuleInfo> objDictionary = objModuleController.GetTabModules(Tab.TabID);

                            foreach (KeyValuePair<int, ModuleInfo> kvp in objDictionary)
                            {
                                ModuleInfo objModuleInfo = kvp.Value;
                                if (!objModuleInfo.IsDeleted)
                                {
                                    // Keeps only instances of this same desktop module that the
                                    // current user's roles can edit.
                                    if (objModuleInfo.DesktopModuleID == Info.DesktopModuleID)
                                    {
                                        if (PortalSecurity.IsInRoles(objModuleInfo.AuthorizedEditRoles) && !objModuleInfo.IsDeleted)
                                        {
                                            string strBreadcrumbs = Tab.TabName;
                                            TabInfo objTabInfo = Tab;
                                            // Walks up the parents to build the label; it stops at
                                            // the root or when a parent lookup returns null. Tab
                                            // "Gallery" under "Home" with module title "Photos"
                                            // gives "Home -> Gallery -> Photos".
                                            while (objTabInfo.ParentId != Null.NullInteger)
                                            {
                                                //Get Parent Tab
                                                objTabInfo = objTabController.GetTab(objTabInfo.ParentId, Tab.PortalID, false);
                                                //Check if Tab exists
                                                if (objTabInfo == null)
                                                {
                                                    break;
                                                }
                                                else
                                                {
                                                    strBreadcrumbs = objTabInfo.TabName + " -> " + strBreadcrumbs;
                                                }
                                            }

                                            ListItem listItem = new ListItem();
                                            // The value joins tab and module IDs with a hyphen,
                                            // such as "56-412"; UpdateSettings splits it back
                                            // apart.
                                            listItem.Value = objModuleInfo.TabID.ToString() + "-" + objModuleInfo.ModuleID.ToString();
                                            listItem.Text = strBreadcrumbs + " -> " + objModuleInfo.ModuleTitle;
                                            ddlModule.Items.Add(listItem);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Preselects the stored pair; with nothing stored this is the module's own tab and
                // ID.
                WebHelper.SelectedListByValue(ddlModule, string.Format("{0}-{1}", Settings_TabID, Settings_ModuleID));
            }
        }
        /// <summary>
        /// UpdateSettings方法
        /// </summary>
        public override void UpdateSettings()
        {
            try
            {
                ModuleController objModules = new ModuleController();
                if (ddlModule.Items.Count > 0)
                {
                    // Splits the selected value on '-'. Only a value with exactly two parts is
                    // saved, so a malformed value changes nothing.
                    string[] ddlModuleValues = ddlModule.SelectedValue.Split(Convert.ToChar("-"));

                    if (ddlModuleValues.Length == 2)
                    {
                        //TabID
                        objModules.UpdateModuleSetting(ModuleId, "PhotoAlbums_TabID", ddlModuleValues[0]);
                        //ModuleID
                        objModules.UpdateModuleSetting(ModuleId, "PhotoAlbums_ModuleID", ddlModuleValues[1]); 
                    }
                }
            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        #endregion
    }
}
