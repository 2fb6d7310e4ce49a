/*
 * Options of the current skin effect of the album pages (token Effect_Options of the gallery): choose
 * one of its themes (SkinEffects/<Effect>/Themes/<Theme>, with its preview image.jpg) and edit the
 * options of its EffectSetting.xml, shown as the controls ControlHelper builds and stored under
 * SettingsFormat(effect, option), where the album pages read them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.UI.WebControls;
using DotNetNuke.Entities.Modules;

namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_SkinEffect_Options : basePortalModule
    {
        private MessageTips mTips = new MessageTips();

        /// <summary>
        /// The options of the current skin effect
        /// </summary>
        private List<SettingEntity> EffectSettings
        {
            // Each access calls ModuleSettingsFacade.Options again, so the page reads the effect's
            // EffectSetting.xml once for the group list, once per group and once when saving.
            get { return ModuleSettingsFacade.Options(ModulePath, "SkinEffects", Settings_SkinEffectName, "EffectSetting.xml"); }
        }

        /// <summary>
        /// Name, description and themes of the current skin effect, the theme in use selected
        /// </summary>
        private void BindDataToPage()
        {
            XmlDBEntity model = Setting_SkinEffectDB;
            // With no current skin effect, the labels, theme list and preview stay empty.
            if (string.IsNullOrEmpty(model.Name))
                return;
            lblEffectName.Text = model.Name;
            lblEffectDescription.Text = model.Description;

            DirectoryInfo themeFolder = new DirectoryInfo(Server.MapPath(string.Format("{0}SkinEffects/{1}/Themes/", ModulePath, model.Name)));
            List<KeyValueEntity> themes = new List<KeyValueEntity>();
            if (themeFolder.Exists)
            {
                // Every subfolder of Themes is one theme: its name is the key, and its preview is
                // that folder's image.jpg, which need not exist.
                foreach (DirectoryInfo item in themeFolder.GetDirectories())
                    themes.Add(new KeyValueEntity(item.Name, string.Format("{0}SkinEffects/{1}/Themes/{2}/image.jpg", ModulePath, model.Name, item.Name)));
                // Sorted by name, ignoring case, so the list does not follow the file system's
                // order.
                themes.Sort((a, b) => string.Compare(a.Key, b.Key, StringComparison.OrdinalIgnoreCase));
                // Bound only when the Themes folder exists; otherwise the list stays empty, and
                // cmdUpdate then saves no theme.
                WebHelper.BindList(ddlThemeName, themes, "Key", "Value");
            }
            // The stored theme name is matched against item text, the same text cmdUpdate saves
            // back.
            WebHelper.SelectedListByText(ddlThemeName, Settings_SkinEffectThemeName);

            // This lookup is exact and case-sensitive, although the sort above ignores case.
            KeyValueEntity theme = themes.Find(r1 => r1.Key == Settings_SkinEffectThemeName);
            // A missing image.jpg falls back to the module's no_image.png in the browser.
            imgThemeThumbnails.Attributes.Add("onError", string.Format("this.src='{0}Resource/images/no_image.png'", ModulePath));
            imgThemeThumbnails.ToolTip = Settings_SkinEffectThemeName;
            imgThemeThumbnails.ImageUrl = theme != null ? Convert.ToString(theme.Value) : "";
        }

        /// <summary>
        /// One fieldset per group of options
        /// </summary>
        private void BindGroupsToPage()
        {
            List<SettingEntity> items = EffectSettings;
            // With no options, divOptions is not made visible.
            if (items.Count == 0)
                return;
            List<KeyValueEntity> groups = new List<KeyValueEntity>();
            // Groups keep the order in which they first appear in the options, each group once;
            // the empty value is not used.
            foreach (SettingEntity item in items)
                if (!groups.Exists(r1 => r1.Key == item.Group))
                    groups.Add(new KeyValueEntity(item.Group, ""));
            RepeaterGroup.DataSource = groups;
            RepeaterGroup.DataBind();
            divOptions.Visible = true;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                    BindDataToPage();
                // Rebound on every request, postbacks included, so the option controls exist again
                // when cmdUpdate reads their posted values.
                BindGroupsToPage();
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        protected void RepeaterGroup_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no group.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Repeater RepeaterOptions = (Repeater)e.Item.FindControl("RepeaterOptions");
                string group = ((KeyValueEntity)e.Item.DataItem).Key;
                RepeaterOptions.DataSource = EffectSettings.FindAll(r1 => r1.Group == group);
                RepeaterOptions.DataBind();
            }
        }

        protected void RepeaterOptions_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                SettingEntity item = (SettingEntity)e.Item.DataItem;
                // SettingsFormat(effect, option) keeps each effect's saved options apart; a saved
                // value replaces the XML default, so the control shows what was stored.
                string key = SettingsFormat(Settings_SkinEffectName, item.Name);
                if (Settings[key] != null)
                    item.DefaultValue = Convert.ToString(Settings[key]);

                // The same helper gives the control and its ID, which the label's for attribute
                // points to.
                ControlHelper ch = new ControlHelper(this);
                ch.IconPath = "SkinEffect";
                ((PlaceHolder)e.Item.FindControl("ThemePH")).Controls.Add(ch.ViewControl(item));
                ((Literal)e.Item.FindControl("liTitle")).Text = string.Format("<label class=\"col-sm-3 control-label\" for=\"{1}\">{0}:</label>"
                    , string.IsNullOrEmpty(item.Alias) ? item.Name : item.Alias, ch.ViewControlID(item));
                ((Literal)e.Item.FindControl("liHelp")).Text = item.Description.Trim();
            }
        }

        protected void cmdUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                ModuleController controller = new ModuleController();
                // Every option of the effect is written, changed or not, from the controls
                // BindGroupsToPage rebuilt.
                foreach (SettingEntity item in EffectSettings)
                    controller.UpdateModuleSetting(ModuleId, SettingsFormat(Settings_SkinEffectName, item.Name), ControlHelper.GetWebFormValue(item, this));
                // SelectedIndex is -1 when no theme list was bound, and then the theme in use is
                // left as it is.
                if (ddlThemeName.SelectedIndex >= 0)
                    UpdateModuleSetting("PhotoAlbums_SkinEffectThemeName", ddlThemeName.SelectedItem.Text);

                mTips.LoadMessage("UpdateSettingsSuccess", EnumTips.Success, this, "");
                // Redirect without ending the response, so no ThreadAbortException reaches the
                // catch below.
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
                // Cancel leaves the options unsaved and returns to the list of skin effects.
                Response.Redirect(xUrl("Effect_List"), false);
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }
    }
}
