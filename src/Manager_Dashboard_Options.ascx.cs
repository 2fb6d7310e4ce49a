/*
 * Edits the options of the effect currently applied to the module. On every request Page_Init
 * rebuilds a sub settings control chosen by the effect's DataListOption and a repeater of option
 * groups, each holding a nested repeater of option controls built from the effect's setting list.
 * On the first request it also fills the theme drop-down from the effect's Themes folders. Saving
 * lets the sub control store its own settings, writes each option value under a key formed from
 * the effect name and option name, stores the selected theme, and redirects back to this page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.IO;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Localization;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Framework;

namespace NorteNor.Modules.PhotoAlbums
{
    public class Manager_Dashboard_Options : basePortalModule
    {
        #region "private method"
        private MessageTips mTips = new MessageTips();
        /// <summary>
        /// Static, so one controller instance is shared by every page instance and request.
        /// </summary>
        private static ModuleController controller = new ModuleController();
        #endregion
        protected System.Web.UI.WebControls.Label lblEffectName;
        protected System.Web.UI.WebControls.Label lblEffectDescription;
        protected System.Web.UI.WebControls.DropDownList ddlThemeName;
        protected System.Web.UI.WebControls.Image imgThemeThumbnails;
        protected System.Web.UI.WebControls.HiddenField hfThemeThumbnails;
        protected System.Web.UI.WebControls.PlaceHolder PhContent;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divOptions;
        protected System.Web.UI.WebControls.Repeater RepeaterGroup;
        protected System.Web.UI.WebControls.Button cmdUpdate;
        protected System.Web.UI.WebControls.Button cmdCancel;
        #region "Private Methods"
        private void BindDataToPage()
        {
            XmlDBEntity EDB = Setting_EffectDB;
            // Nothing is bound when no effect is applied or its entry has no name.
            if (EDB != null && !string.IsNullOrEmpty(EDB.Name))
            {
                string PhysicalPluginPath = string.Format("{0}Effects/{1}/Themes/", Server.MapPath(base.ModulePath), EDB.Name);
                DirectoryInfo Plugin = new DirectoryInfo(PhysicalPluginPath);
                if (!Plugin.Exists)
                    Plugin.Create();

                DirectoryInfo[] dirs = Plugin.GetDirectories();
                List<KeyValueEntity> TempList = new List<KeyValueEntity>();
                if (dirs != null && dirs.Length > 0)
                {
                    KeyValueEntity item = null;
                    FileInfo TempFileInfo = null;
                    foreach (DirectoryInfo TempDir in dirs)
                    {
                        item = new KeyValueEntity();
                        // Each theme folder becomes one entry: the folder name as key and its
                        // image.jpg preview path as value. The path comes from the local folder
                        // when the file exists, and otherwise from a fixed remote address under
                        // the same effect and theme folder names.
                        item.Key = TempDir.Name;
                        TempFileInfo = new FileInfo(MapPath(string.Format("{0}Effects/{1}/Themes/{2}/image.jpg", ModulePath, EDB.Name, TempDir.Name)));
                        if(TempFileInfo.Exists)
                            item.Value = string.Format("{0}Effects/{1}/Themes/{2}/image.jpg", ModulePath, EDB.Name, TempDir.Name);
                        else
                            item.Value = string.Format("http://www.effects-host.example/DesktopModules/NorteNor_PhotoAlbums/Effects/{0}/Themes/{1}/image.jpg", EDB.Name, TempDir.Name);

                        TempList.Add(item);
                    }
                    WebHelper.BindList(ddlThemeName, TempList, "Key", "Value");
                }
                // Selection matches the stored theme name against the item text, which is the
                // folder name.
                WebHelper.SelectedListByText(ddlThemeName, Settings_EffectThemeName);
                if (!string.IsNullOrEmpty(Settings_EffectThemeName))
                {
                    imgThemeThumbnails.Attributes.Add("onError", string.Format("this.src='{0}Resource/images/no_image.png'", ModulePath));
                    imgThemeThumbnails.ToolTip = Settings_EffectThemeName;
                    // The preview is the theme whose folder name equals the stored name,
                    // ignoring case; with no match the image URL is empty.
                    KeyValueEntity item = TempList.Find(r1 => r1.Key.Equals(Settings_EffectThemeName, StringComparison.CurrentCultureIgnoreCase));
                    imgThemeThumbnails.ImageUrl = item != null ? item.Value.ToString(): "";
                    imgThemeThumbnails.Visible = true;
                }
                
            }
        }
        public string ViewTitleSpan(string Content, string ClassName, string ControlName)
        {
            return string.Format("<label  {2}><span {1} >{0}</span></label>", Content, !string.IsNullOrEmpty(ClassName) ? string.Format("class=\"{0}\"", ClassName) : "", !string.IsNullOrEmpty(ControlName) ? string.Format("for=\"{0}\"", ControlName) : "");
        }

        private void SetDataItem()
        {
            // Option values are written before the theme name, and both are read from the controls
            // posted with this request.
            SetThemeSettings();
            // The theme is saved by the selected item's text, which is the folder name, not by its
            // value, which is the preview path; with no theme folders nothing is selected and the
            // stored theme is kept.
            if (ddlThemeName.SelectedIndex >= 0)
                UpdateModuleSetting("PhotoAlbums_EffectThemeName", ddlThemeName.Items[ddlThemeName.SelectedIndex].Text);
        }
        private void SetThemeSettings()
        {
            List<SettingEntity> TempItems = Setting_EffectSettingDB;
            if (TempItems != null && TempItems.Count > 0)
            {
                ControlHelper CH = new ControlHelper(ModuleId);
                foreach (SettingEntity item in TempItems)
                {
                    // Each option is stored under SettingsFormat(effect name, option name), the
                    // same key RepeaterOptions_ItemDataBound reads back. The value is taken from
                    // the posted form control for that option.
                    controller.UpdateModuleSetting(ModuleId, SettingsFormat(Settings_EffectName, item.Name), ControlHelper.GetWebFormValue(item, this));
                }
                
                
            }
        }

        private void BindContainer()
        {
            XmlDBEntity EDB = Setting_EffectDB;
            if (EDB != null && !string.IsNullOrEmpty(EDB.Name))
            {
                baseModuleSettings control = new baseModuleSettings();
                string PageUrl = string.Empty;
                control.ID = "DashBoardOption";

                // DataListOption picks the sub settings control. Effect and effectcategory load
                // the effect control; archive, tags and author load the display size control;
                // rankinglist loads the album filter control; category or any other value loads
                // none.
                if (EDB.DataListOption.ToLower() == "effect")
                {
                    PageUrl = "Manager_DashBoardOptionEffect.ascx";
                }
                else if (EDB.DataListOption.ToLower() == "effectcategory")
                {
                    PageUrl = "Manager_DashBoardOptionEffect.ascx";
                }
                else if (EDB.DataListOption.ToLower() == "category")
                {
                    PageUrl = string.Empty;
                }
                else if (EDB.DataListOption.ToLower() == "archive")
                {
                    PageUrl = "Manager_DashBoardOptionDisplaySize.ascx";
                }
                else if (EDB.DataListOption.ToLower() == "tags")
                {
                    PageUrl = "Manager_DashBoardOptionDisplaySize.ascx";
                }
                else if (EDB.DataListOption.ToLower() == "author")
                {
                    PageUrl = "Manager_DashBoardOptionDisplaySize.ascx";
                }
                else if (EDB.DataListOption.ToLower() == "rankinglist")
                {
                    PageUrl = "Manager_DashBoardOptionAlbumFilter.ascx";
                }

                if (!string.IsNullOrEmpty(PageUrl))
                {
                    // The control is loaded from this control's own folder and given a resource
                    // file named after its .ascx.
                    string url = ResolveClientUrl(string.Format("{0}/{1}", TemplateSourceDirectory, PageUrl));
                    control = (baseModuleSettings)LoadControl(url);
                    // Module configuration and resource file are set before the control joins the
                    // placeholder, and LoadSettings runs only after it is in the control tree.
                    control.ModuleConfiguration = base.ModuleConfiguration;
                    control.LocalResourceFile = Localization.GetResourceFile(this, string.Format("{0}.resx", PageUrl));

                    // cmdUpdate_Click expects this to be the first control in PhContent.
                    PhContent.Controls.Add(control);
                    control.LoadSettings();
                }
            }
        }

        #endregion
        #region "Events"
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    BindDataToPage();
                }
                // The sub control and option repeaters are rebuilt on every request, postbacks
                // included, so the dynamically added controls exist again before posted values are
                // read on save.
                BindContainer();
                BindGroupsToPage();
            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        protected void cmdUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the sub control added by BindContainer is asked to save; when
                // DataListOption loaded none, this step does nothing.
                if (PhContent.Controls != null && PhContent.Controls.Count > 0)
                {
                    baseModuleSettings Bs = PhContent.Controls[0] as baseModuleSettings;
                    if (Bs != null)
                    {
                        Bs.UpdateSettings();
                    }
                }
                
                SetDataItem();

                mTips.LoadMessage("UpdateSettingsSuccess", EnumTips.Success, this, "");
                base.SynchronizeModule();

                // Redirecting back to the options page reloads it with the saved values.
                Response.Redirect(xUrl("Effect_Options"), false);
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
                Response.Redirect(xUrl(), false);
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }

        }
        #endregion

        #region "Bind Option Page"
        private void BindGroupsToPage()
        {
            List<SettingEntity> TempItems = Setting_EffectSettingDB;
            if (TempItems != null && TempItems.Count > 0)
            {
                List<KeyValueEntity> GroupKeys = new List<KeyValueEntity>();
                // Collects distinct group names in first-seen order. For example, options in
                // groups General, Colors, General give the groups General and Colors, and each
                // group row then binds its own options in RepeaterGroup_ItemDataBound.
                foreach (SettingEntity ItemSetting in TempItems)
                {
                    if (!GroupKeys.Exists(r1 => r1.Key == ItemSetting.Group))
                    {
                        GroupKeys.Add(new KeyValueEntity(ItemSetting.Group, ""));
                    }
                }
                if (GroupKeys != null && GroupKeys.Count > 0)
                {
                    RepeaterGroup.DataSource = GroupKeys;
                    RepeaterGroup.DataBind();
                }
                // The options panel is shown whenever the effect has any settings.
                divOptions.Visible = true;

            }
        }
        private void BindOptionsToPage(Repeater RepeaterOptions, string Group, out int OptionCount)
        {
            OptionCount = 0;
            List<SettingEntity> TempItems = Setting_EffectSettingDB;
            if (TempItems != null && TempItems.Count > 0)
            {
                // Group matching is exact and case-sensitive; OptionCount stays 0 when the effect
                // has no settings.
                TempItems = TempItems.FindAll(r1 => r1.Group == Group);
                OptionCount = TempItems.Count;
                RepeaterOptions.DataSource = TempItems;
                RepeaterOptions.DataBind();
            }
        }
        protected void RepeaterOptions_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no setting and are skipped.
            if (e.Item.ItemType == ListItemType.Item
                || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                SettingEntity item = e.Item.DataItem as SettingEntity;
                string key = SettingsFormat(Settings_EffectName, item.Name);
                // The stored value, when present, replaces DefaultValue so the generated control
                // shows what was saved; this changes the entity taken from the setting list.
                item.DefaultValue = Settings[key] != null ? Convert.ToString(Settings[key]) : item.DefaultValue;

                PlaceHolder ThemePH = (PlaceHolder)e.Item.FindControl("ThemePH");
                ControlHelper CH = new ControlHelper(this);
                CH.IconPath = "Effect";
                ThemePH.Controls.Add(CH.ViewControl(item));

                Literal liTitle = (Literal)e.Item.FindControl("liTitle");
                // The label shows Alias when set, otherwise Name, and its for attribute points at
                // the id ControlHelper gives the option's control.
                liTitle.Text = string.Format("<label class=\"col-sm-3 control-label\" for=\"{1}\">{0}:</label>", !string.IsNullOrEmpty(item.Alias) ? item.Alias : item.Name, CH.ViewControlID( item));

                Literal liHelp = (Literal)e.Item.FindControl("liHelp");
                liHelp.Text = item.Description.Trim();
            }
        }
        protected void RepeaterGroup_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item
                || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Repeater RepeaterOptions = (Repeater)e.Item.FindControl("RepeaterOptions");
                KeyValueEntity item = e.Item.DataItem as KeyValueEntity;
                int optionCount = 0;
                BindOptionsToPage(RepeaterOptions, item.Key, out optionCount);
                // A group with no matching options is hidden.
                if (optionCount == 0)
                {
                    e.Item.Visible = false;
                }

            }
        }
        #endregion
    }
}
