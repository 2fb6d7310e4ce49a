/*
 * Calendar view of the album module. Page_Init requires both a skin and a skin theme to be chosen.
 * It then checks the linked module setting once, registers the skin and effect style sheets, and
 * binds their scripts on every request. The requested day comes from the "Calendar" query value.
 * The search button reads a date-picker hidden field and reloads the page with that day in the
 * query.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using DotNetNuke.Common;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Security;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;
using DotNetNuke.Entities.Modules.Actions;
using System.Dynamic;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 日历分页控件的编译类
    /// </summary>
    public class View_Calendar : basePortalModule, IActionable
    {
        #region Controls

        protected Literal liContent;
        protected HiddenField hfDatepicker;
        protected Button SearchButton;

        #endregion

        #region 参数

        /// <summary>
        /// Requested day from the query string, defaulting to the current time when absent.
        /// </summary>
        public DateTime Calendar = WebHelper.GetDateTimeParam(HttpContext.Current.Request, "Calendar", DateTime.Now);

        #endregion

        #region BindDataItem()功能模块主入口 添加绑定动作处理

        /// <summary>
        /// Only reports a problem: when the module points at another module but the skin entry has
        /// no name, or when it points at itself or at 0. If a named skin entry is present,
        /// liContent is left unchanged.
        /// </summary>
        private void BindDataItem(XmlDBEntity XmlDB)
        {
            #region 绑定模块数据操作.可以处理XHTML节点和替换节点操作
            // Settings_ModuleID equals this ModuleId until a target is saved, which leads to the
            // "no setting" message.
            if (base.ModuleId != this.Settings_ModuleID && this.Settings_ModuleID != 0)
            {
                if (XmlDB == null || string.IsNullOrEmpty(XmlDB.Name))
                {
                    liContent.Text = ViewNoTemplate();
                }
            }
            else
            {
                liContent.Text = ViewNoSettingBind();
            }
            #endregion
        }
        #endregion

        #region Page_Load()页面加载事件,绑定数据
        /// <summary>
        /// 页面加载事件,绑定数据
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        #endregion

        #region Page_Init()页面初始化加载事件
        protected void Page_Init(object sender, EventArgs e)
        {
            try
            {
                #region 绑定皮肤
                if (!string.IsNullOrEmpty(this.Settings_SkinName))
                {
                    if (!string.IsNullOrEmpty(this.Settings_SkinThemeName))
                    {
                        #region 绑定皮肤内容
                        //绑定皮肤内容
                        XmlDBEntity skinXmlDB = this.Setting_SkinDB;
                        // The content check runs only on the first request; the style sheets and
                        // scripts below are bound on postbacks too.
                        if (!IsPostBack)
                        {
                            BindDataItem(skinXmlDB);
                        }
                        #endregion

                        #region 绑定皮肤样式表
                        //绑定皮肤样式表
                        string _skinKey = string.Format("{0}_{1}", this.Settings_SkinName, Settings_SkinThemeName);
                        // Key and path come from skin and theme names: skin "Classic" with theme
                        // "Dark" gives key "Classic_Dark" and
                        // "{ModulePath}Skins/Classic/Themes/Dark/Style.css".
                        string _skinValue = string.Format("{0}Skins/{1}/Themes/{2}/Style.css", this.ModulePath, this.Settings_SkinName, Settings_SkinThemeName);
                        BindStyleFile(_skinKey, _skinValue);
                        #endregion

                        #region 绑定效果样式表
                        //绑定效果样式表
                        string _effectKey = string.Format("{0}_{1}", Settings_EffectName, Settings_EffectThemeName);
                        string _effectValue = string.Format("{0}Effects/{1}/Themes/{2}/Style.css", this.ModulePath, this.Settings_EffectName, Settings_EffectThemeName);
                        // The effect style sheet is bound only inside the skin branch, so it is
                        // skipped when no skin or skin theme is set.
                        BindStyleFile(_effectKey, _effectValue);
                        #endregion

                        #region 绑定皮肤脚本
                        BindXmlDBToPage(skinXmlDB, "Skin");
                        #endregion

                        #region 绑定效果脚本
                        BindXmlDBToPage(this.Setting_EffectDB, "Effect");
                        #endregion


                    }
                    else
                    {
                        // Skin chosen but no theme: the content is blanked and nothing else is
                        // bound.
                        liContent.Text = "";
                    }
                }
                else
                {
                    liContent.Text = "";
                }

                #endregion

            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            #region 重构对象
            // ASP.NET accepts event validation registrations only during Render. Registering the
            // button here lets its postback pass validation.
            Page.ClientScript.RegisterForEventValidation(SearchButton.UniqueID);
            base.Render(writer);
            #endregion
        }
        #endregion


        protected void SearchButton_Click(object sender, EventArgs e)
        {
            // An empty or whitespace-only picker value does nothing. A value that
            // Convert.ToDateTime cannot parse throws.
            if (!string.IsNullOrEmpty(hfDatepicker.Value.Trim()))
            {
                // Reloads the current page with the day as "Calendar=yyyy-MM-dd", which the
                // Calendar field reads on the next request.
                Response.Redirect(DotNetNuke.Common.Globals.NavigateURL("", new string[] { "Calendar=" + Convert.ToDateTime(hfDatepicker.Value.Trim()).ToString("yyyy-MM-dd") }));
            }
        }

        #region Optional Interfaces

        public ModuleActionCollection ModuleActions
        {
            get
            {
                ModuleActionCollection Actions = new ModuleActionCollection();
                // Adds one "Options" menu action to the Options edit control, visible at Edit
                // access level.
                Actions.Add(GetNextActionID(), Localization.GetString("Options.Text", this.LocalResourceFile), "AddContent.Action", "", "settings.gif", EditUrl("Options"), false, SecurityAccessLevel.Edit, true, false);
                return Actions;
            }
        }

        #endregion
    }
}
