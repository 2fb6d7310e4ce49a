/*
 * Loads a skin theme's Style.css into the txtContent editor on the first request and writes the
 * edited text back to the same file on update, then redirects. Cancel returns to the skin options
 * view without writing anything. The path is built from ModulePath, the skin name and the theme
 * name in two places, and both must stay identical.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Framework;
using DotNetNuke.Security.Permissions;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.FileSystem;
using DotNetNuke.Services.Localization;
using System.IO;

namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Skin_Style : basePortalModule
    {
        private static ModuleController controller = new ModuleController();
        MessageTips mTips = new MessageTips();
        private void BindDataToPage()
        {
            XmlDBEntity entity = this.Setting_SkinDB;
            // The file is read when no skin record exists or when the record has a non-empty Name;
            // a record with an empty Name leaves the editor blank.
            if (entity == null || !string.IsNullOrEmpty(entity.Name))
            {
                string filePath = this.Server.MapPath(string.Format("{0}Skins/{1}/Themes/{2}/Style.css", this.ModulePath, this.Settings_SkinName, this.Settings_SkinThemeName));
                // OpenText throws if Style.css is missing, and Page_Load's catch reports that as a
                // module load error.
                using (StreamReader file = System.IO.File.OpenText(filePath))
                {
                    this.txtContent.Value = file.ReadToEnd();
                    file.Close();
                }
            }
        }
        /// <summary>
        /// An empty class or control name drops that attribute; e.g. ("Name", "lbl", "txtName")
        /// gives &lt;label  for="txtName"&gt;&lt;span class="lbl"
        /// &gt;Name&lt;/span&gt;&lt;/label&gt;.
        /// </summary>
        public string ViewTitleSpan(string Content, string ClassName, string ControlName)
        {
            return string.Format("<label  {2}><span {1} >{0}</span></label>", Content, !string.IsNullOrEmpty(ClassName) ? string.Format("class=\"{0}\"", ClassName) : "", !string.IsNullOrEmpty(ControlName) ? string.Format("for=\"{0}\"", ControlName) : "");
        }

        private void SetDataItem()
        {
            string filePath = this.Server.MapPath(string.Format("{0}Skins/{1}/Themes/{2}/Style.css", this.ModulePath, this.Settings_SkinName, this.Settings_SkinThemeName));
            // Replaces the whole file with the textbox contents as UTF-8; nothing already on disk
            // is merged in.
            File.WriteAllText(filePath, this.txtContent.Value, System.Text.Encoding.UTF8);
        }
        private void SetThemeSettings()
        {
        }
        #region SomeEvents
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Binding only on the first request keeps the user's edits in the posted textbox
                // instead of reloading the file over them.
                if (!Page.IsPostBack)
                {
                    //数据绑定
                    this.BindDataToPage();
                }
            }
            catch (Exception exc)
            {
                //显示异常错误
                ProcessModuleLoadException(exc);
            }
        }
        protected void cmdUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                this.SetDataItem();
                //提交保存
                this.mTips.LoadMessage("SaveStyleSuccess", EnumTips.Success, this, "");
                // Passing false ends the request without throwing a ThreadAbortException, so the
                // redirect itself never lands in the catch below.
                Response.Redirect(this.xUrl("Skin_Style"), false);

            }
            catch (Exception exc)
            {
                //显示异常错误
                ProcessModuleLoadException(exc);
            }
        }

        protected void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Response.Redirect(this.xUrl("Skin_Options"), false);
            }
            catch (Exception exc)
            {
                //显示异常错误
                ProcessModuleLoadException(exc);
            }
        }
        #endregion


    }
}
