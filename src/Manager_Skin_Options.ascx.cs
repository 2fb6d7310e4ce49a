/*
 * Lets an editor choose the theme of the current skin and edit that skin's named settings.
 * BindDataToPage fills the theme list from the skin's Themes subfolders and shows a preview image.
 * BindGroupsToPage runs on every request and renders one repeater row per setting group, each with
 * a nested repeater whose ItemDataBound builds an input control per setting, prefilled with its
 * saved value. On update, SetDataItem first writes each setting from the page, then the selected
 * theme name when one is selected; the module is then synchronized and the view reloads. Setting
 * keys are built by SettingsFormat from the skin name, for both reading and writing.
 */
namespace NorteNor.Modules.PhotoAlbums
{
    #region Using

    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    using DotNetNuke;
    using DotNetNuke.Services;
    using DotNetNuke.Services.Exceptions;

    using DotNetNuke.Common;
    using DotNetNuke.Common.Utilities;

    using DotNetNuke.Entities.Users;
    using DotNetNuke.Entities.Portals;
    using DotNetNuke.Entities.Modules;


    #endregion

    public partial class Manager_Skin_Options : basePortalModule
    {
        private static ModuleController controller = new ModuleController();
        private MessageTips mTips = new MessageTips();

        #region "Methods"

        /// <summary>
        /// 加载字段信息
        /// </summary>
        private void BindDataToPage()
        {
            //初始化数据模型
            XmlDBEntity model = Setting_SkinDB;
            // Without a current skin record that has a name, nothing is bound, and the labels and
            // theme list stay empty.
            if (model == null || string.IsNullOrEmpty(model.Name))
            {

                return;
            }

            //控件绑定
            lblEffectName.Text = model.Name;
            lblEffectDescription.Text = model.Description;

            //皮肤主题路径
            string filePath = string.Format("{0}Skins/{1}/Themes/", Server.MapPath(ModulePath), model.Name);
            System.IO.DirectoryInfo themeFolder = new System.IO.DirectoryInfo(filePath);
            // Creating the Themes folder when it is missing lets GetDirectories return an empty
            // array instead of throwing.
            if (!themeFolder.Exists)
                themeFolder.Create();

            System.IO.DirectoryInfo[] themes = themeFolder.GetDirectories();
            List<KeyValueEntity> keyValues = new List<KeyValueEntity>();
            if (themes != null && themes.Length > 0)
            {
                //初始化数据
                foreach (System.IO.DirectoryInfo item in themes)
                {
                    KeyValueEntity keyValue = new KeyValueEntity();
                    keyValue.Key = item.Name;
                    //检查文件路径
                    System.IO.FileInfo modelItem = new System.IO.FileInfo(MapPath(string.Format("{0}Skins/{1}/Themes/{2}/image.jpg", ModulePath, model.Name, item.Name)));
                    // Each theme's preview is its local image.jpg when that file exists; otherwise
                    // an absolute URL on an external demo site, built from the skin and theme
                    // names, is used.
                    if(modelItem.Exists)
                        keyValue.Value = string.Format("{0}Skins/{1}/Themes/{2}/image.jpg", ModulePath, model.Name, item.Name);
                    else
                        keyValue.Value = string.Format("http://www.skins-demo.example/DesktopModules/NorteNor_PhotoAlbums/Skins/{0}/Themes/{1}/image.jpg", model.Name, item.Name);

                    keyValues.Add(keyValue);
                }
                //表单绑定
                WebHelper.BindList(ddlThemeName, keyValues, "Key", "Value");
            }
            //控件绑定
            WebHelper.SelectedListByText(ddlThemeName, Settings_SkinThemeName);

            //图片预览
            if (!string.IsNullOrEmpty(Settings_SkinThemeName))
            {
                // If the preview fails to load, the browser swaps in the module's no_image.png.
                imgThemeThumbnails.Attributes.Add("onError", string.Format("this.src='{0}Resource/images/no_image.png'", ModulePath));
                imgThemeThumbnails.ToolTip = Settings_SkinThemeName;
                // Matches the saved theme name against the theme folder names, ignoring case; with
                // no match, for example when that folder was removed, the image URL is left empty.
                var filevalue = keyValues.Find(r1 => r1.Key.Equals(Settings_SkinThemeName, StringComparison.CurrentCultureIgnoreCase));
                imgThemeThumbnails.ImageUrl = filevalue != null ? filevalue.Value.ToString() : "";
                imgThemeThumbnails.Visible = true;
            }
        }

        /// <summary>
        /// 以标签形式显示
        /// </summary>
        /// <param name="Content">内容</param>
        /// <param name="ClassName">样式名称</param>
        /// <param name="ControlName">绑定名称</param>
        /// <returns></returns>
        public string ViewTitleSpan(string Content, string ClassName, string ControlName)
        {
            // Identical to ViewTitleSpan in Manager_SkinEffect_Style: class and for appear only
            // for non-empty arguments.
            return string.Format("<label  {2}><span {1} >{0}</span></label>"
                , Content
                , !string.IsNullOrEmpty(ClassName) ? string.Format("class=\"{0}\"", ClassName) : ""
                , !string.IsNullOrEmpty(ControlName) ? string.Format("for=\"{0}\"", ControlName) : "");
        }

        /// <summary>
        /// 保存数据内容
        /// </summary>
        private void SetDataItem()
        {
            //设置皮肤主题
            SetThemeSettings();

            //保存当前信息
            if (ddlThemeName.SelectedIndex >= 0)
                UpdateModuleSetting("PhotoAlbums_SkinThemeName", ddlThemeName.Items[ddlThemeName.SelectedIndex].Text);
        }

        /// <summary>
        ///保存主题设置
        /// </summary>
        private void SetThemeSettings()
        {
            // Each listed setting is saved under the key SettingsFormat(Settings_SkinName, Name),
            // the same key RepeaterOptions_ItemDataBound reads back when prefilling its control.
            List<SettingEntity> Items = Setting_SkinSettingDB;
            if (Items != null && Items.Count > 0)
            {
                //初始化控件转换引擎
                ControlHelper ch = new ControlHelper(ModuleId);

                foreach (SettingEntity ItemSetting in Items)
                {
                    // GetWebFormValue takes the value for this setting from the page passed in, so
                    // the per-setting controls must exist by the time this runs.
                    controller.UpdateModuleSetting(ModuleId, SettingsFormat(Settings_SkinName, ItemSetting.Name), ControlHelper.GetWebFormValue(ItemSetting, this));
                }
            }
        }
        #endregion

        #region "Events"
        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    BindDataToPage();
                }

                // Runs on postbacks too. The per-setting controls are created during binding
                // rather than declared in markup, so they have to be rebuilt on each request
                // before cmdUpdate_Click, which fires after Page_Load, reads their values.
                BindGroupsToPage();
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void cmdUpdate_Click(Object sender, EventArgs e)
        {
            try
            {
                // Settings and the theme name are saved before SynchronizeModule and the redirect
                // back to this view.
                SetDataItem();
                mTips.LoadMessage("UpdateSettingsSuccess", EnumTips.Success, this, "");

                //同步设置
                SynchronizeModule();

                // Passing false keeps the response from ending with a thread abort that the catch
                // would report.
                Response.Redirect(xUrl("Skin_Options"), false);
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        protected void cmdCancel_Click(Object sender, EventArgs e)
        {
            try
            {
                // Cancel leaves the page for the Skin_Skin view without saving anything.
                Response.Redirect(xUrl("Skin_Skin"), false);

            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        /// <summary>
        /// 绑定当前所支持的操作组
        /// </summary>
        private void BindGroupsToPage()
        {
            List<SettingEntity> itemSettings = Setting_SkinSettingDB;
            if (itemSettings != null && itemSettings.Count > 0)
            {
                //获取组
                List<KeyValueEntity> allGroups = new List<KeyValueEntity>();
                foreach (SettingEntity ItemSetting in itemSettings)
                {
                    // Collects distinct group names in first-seen order, using a case-sensitive
                    // comparison; settings grouped A, B, A yield the rows A and B.
                    if (!allGroups.Exists(r1 => r1.Key == ItemSetting.Group))
                    {
                        allGroups.Add(new KeyValueEntity(ItemSetting.Group, ""));
                    }
                }

                //表单绑定
                if (allGroups != null && allGroups.Count > 0)
                {
                    // Each group becomes a KeyValueEntity whose Key RepeaterGroup_ItemDataBound
                    // uses to select that group's settings.
                    RepeaterGroup.DataSource = allGroups;
                    RepeaterGroup.DataBind();
                }

                //显示选项
                divOptions.Visible = true;
            }
        }

        /// <summary>
        /// 绑定属性信息
        /// </summary>
        /// <param name="RepeaterOptions"></param>
        /// <param name="Group"></param>
        private void BindOptionsToPage(Repeater RepeaterOptions, string Group, out int OptionCount)
        {
            // OptionCount stays 0, and the nested repeater stays unbound, when there are no
            // settings.
            OptionCount = 0;
            //初始化数据
            List<SettingEntity> itemSettings = Setting_SkinSettingDB;
            if (itemSettings != null && itemSettings.Count > 0)
            {
                //查询当前项
                itemSettings = itemSettings.FindAll(r1 => r1.Group == Group);


                // The filter uses the same case-sensitive equality as the grouping, so grouping
                // and filtering agree on which settings belong together.
                OptionCount = itemSettings.Count;
                RepeaterOptions.DataSource = itemSettings;
                RepeaterOptions.DataBind();
            }
        }

        /// <summary>
        /// 子转发器绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void RepeaterOptions_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no data item, so only data rows are
            // processed.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //Setting参数
                SettingEntity modelItem = e.Item.DataItem as SettingEntity;

                string settingName = SettingsFormat(Settings_SkinName, modelItem.Name);

                // When a saved module setting exists, it replaces the default on the bound entity,
                // so the control built next shows the stored value; for example, a saved 5
                // overrides a default of 3.
                modelItem.DefaultValue = Settings[settingName] != null ? Convert.ToString(Settings[settingName]) : modelItem.DefaultValue;

                //初始化控件转换引擎
                PlaceHolder ThemePH = (PlaceHolder)e.Item.FindControl("ThemePH");
                ControlHelper ch = new ControlHelper(this);
                // The control is added to the placeholder during binding, which is why Page_Load
                // rebinds on every request.
                ThemePH.Controls.Add(ch.ViewControl(modelItem));

                Literal liTitle = (Literal)e.Item.FindControl("liTitle");
                // The label's for attribute uses ViewControlID so it targets the generated
                // control; Alias is shown when set, otherwise Name.
                liTitle.Text = string.Format("<label class=\"col-sm-3 control-label\" for=\"{1}\">{0}:</label>"
                    , string.IsNullOrEmpty(modelItem.Alias) ? modelItem.Name : modelItem.Alias
                    ,  ch.ViewControlID(modelItem)
                    );

                //帮助信息
                Literal liHelp = (Literal)e.Item.FindControl("liHelp");
                liHelp.Text = modelItem.Description.Trim();

            }
        }

        /// <summary>
        /// 父转发器绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void RepeaterGroup_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Binds the nested options repeater of each group row with that group's settings.
            if (e.
                Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {

                //属性列表
                Repeater RepeaterOptions = (Repeater)e.Item.FindControl("RepeaterOptions");

                //Setting参数
                KeyValueEntity modelItem = e.Item.DataItem as KeyValueEntity;

                int OptionCount = 0;
                //绑定数据
                BindOptionsToPage(RepeaterOptions, modelItem.Key, out   OptionCount);

                // A group with no matching settings is hidden rather than shown as an empty row.
                if (OptionCount == 0)
                {
                    e.Item.Visible = false;

                }
            }
        }

        #endregion
    }
}
