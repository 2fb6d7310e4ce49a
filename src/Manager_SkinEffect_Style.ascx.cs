/*
 * Lets an editor view and overwrite the Style.css of the current skin effect theme as raw text. On
 * the first request BindDataToPage reads the stylesheet into the txtContent textarea, and on
 * postbacks the textarea keeps its posted value. cmdUpdate_Click writes that text back to the same
 * path and redirects to the Effect_Style view, while cmdCancel_Click only redirects to
 * Effect_Options. Reading and writing both build the path from Settings_SkinEffectName and
 * Settings_SkinEffectThemeName, so both target the same file.
 */
namespace NorteNor.Modules.PhotoAlbums
{
    #region Using

    using System;
    using System.IO;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    using DotNetNuke;
    using DotNetNuke.Services;
    using DotNetNuke.Services.Exceptions;

    using DotNetNuke.Common;
    using DotNetNuke.Common.Utilities;

    using DotNetNuke.Entities.Portals;
    using DotNetNuke.Entities.Modules;
    using DotNetNuke.Services.FileSystem;

    #endregion

    public partial class Manager_SkinEffect_Style : basePortalModule
    {
        private static ModuleController controller = new ModuleController();
        /// <summary>
        /// Shows the save-success notice through LoadMessage before the redirect.
        /// </summary>
        private MessageTips mTips = new MessageTips();

        #region "Methods"

        /// <summary>
        /// 加载字段信息
        /// </summary>
        private void BindDataToPage()
        {
            //初始化数据模型
            XmlDBEntity model = Setting_EffectDB;
            // Stops without loading only when an effect record exists but has an empty name; in
            // every other case the stylesheet is read.
            if (model != null && string.IsNullOrEmpty(model.Name))
            {
                return;
            }

            //获取样式风格
            string filepath = Server.MapPath(string.Format("{0}SkinEffects/{1}/Themes/{2}/Style.css", ModulePath, Settings_SkinEffectName, Settings_SkinEffectThemeName));
            // If the file is missing, OpenText throws, and Page_Load passes the error to
            // ProcessModuleLoadException instead of showing an empty editor.
            using (var reader = File.OpenText(filepath))
            {
                txtContent.Value = reader.ReadToEnd();
                reader.Close();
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
            // The class and for attributes are emitted only for non-empty arguments; for example
            // ("Name", "title", "txtName") gives a label with for="txtName" wrapping a span with
            // class="title" around Name, while two empty names give a bare label and span.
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
            //写入风格内容
			string filepath = Server.MapPath(string.Format("{0}SkinEffects/{1}/Themes/{2}/Style.css", ModulePath, Settings_SkinEffectName, Settings_SkinEffectThemeName));
            // Replaces the whole file with the textarea text; Encoding.UTF8 writes a byte-order
            // mark at its start.
            System.IO.File.WriteAllText(filepath, txtContent.Value, Encoding.UTF8);

        }

        /// <summary>
        /// 保存主题设置
        /// </summary>
        private void SetThemeSettings()
        {
            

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
                // Loads only on the first request, so a postback keeps the edited text instead of
                // reloading it from disk.
                if (!IsPostBack)
                {
                    BindDataToPage();
                }

            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        /// <summary>
        /// 保存数据信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void cmdUpdate_Click(Object sender, EventArgs e)
        {
            try
            {
                //保存信息
                SetDataItem();

                //提示信息
                mTips.LoadMessage("SaveStyleSuccess", EnumTips.Success, this, "");
                // Passing false leaves the response running rather than ending it with a thread
                // abort, which the catch below would otherwise pass to ProcessModuleLoadException.
                Response.Redirect(xUrl("Effect_Style"), false);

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
                Response.Redirect(xUrl("Effect_Options"), false);

            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }
        #endregion
    }
}
