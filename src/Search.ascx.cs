/*
 * Shows a search box that sends visitors to the listing module it is bound to. Page_Init renders
 * Skin_Search.html on the first request when a skin and theme are set, and registers their
 * stylesheet and XML data. Submitting the box runs SearchButton_Click, which redirects to the
 * bound tab with the typed text as the Search query parameter.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DotNetNuke.Common;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Services.Localization;
using DotNetNuke.Framework;
using DotNetNuke.Security;



namespace NorteNor.Modules.PhotoAlbums
{
    public class View_Search : basePortalModule, IActionable
    {
        #region 控件
        protected Literal liContent;
        protected Button SearchButton;
        #endregion
        #region 属性
        public string SearchLink
        {
            get 
            {
                // Builds the bound tab's URL with the literal token "[Search]" as the parameter
                // value rather than a real search term.
                return Globals.NavigateURL(Settings_TabID, "", "Search=[Search]");
            }
        }
        #endregion
        #region 方法
        /// <summary>
        /// 绑定模板
        /// </summary>
        private void BindDataItem(XmlDBEntity XmlDB)
        {
            // The box is shown only when this module is bound to a different module. An unset
            // binding (0) or a binding to itself shows the missing-binding message, and a skin
            // data source without a name shows the missing-template message.
            if (ModuleId != Settings_ModuleID && Settings_ModuleID != 0)
            {
                if (XmlDB != null && !string.IsNullOrEmpty(XmlDB.Name))
                {
                    Hashtable ht = new Hashtable();                    
                    TemplateFormat xf = new TemplateFormat(this);
                    xf.ViewButton = SearchButton;
                    liContent.Text = ViewTemplate(XmlDB, "Skin_Search.html", ht, xf);
                }
                else
                {
                    liContent.Text = ViewNoTemplate();
                }
            }
            else
            {
                liContent.Text = ViewNoSettingBind();
            }
        }
        #endregion
        #region 页面事件
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {

            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        protected void Page_Init(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(Settings_SkinName))
                {
                    if (!string.IsNullOrEmpty(Settings_SkinThemeName))
                    {
                        XmlDBEntity Skin = Setting_SkinDB;
                        if (!IsPostBack)
                        {
                            BindDataItem(Skin);
                        }
                        #region 装载皮肤样式
                        //装载皮肤
                        string StyleKey = string.Format("{0}_{1}", Settings_SkinName, Settings_SkinThemeName);
                        string StyleValue = string.Format("{0}Skins/{1}/Themes/{2}/Style.css", ModulePath, Settings_SkinName, Settings_SkinThemeName);
                        BindStyleFile(StyleKey, StyleValue);
                        #endregion
                        #region BIND XML
                        //装载皮肤XML数据 
                        BindXmlDBToPage(Skin, "Skin");
                        #endregion
                    }
                    else
                    {
                        liContent.Text = "";
                    }
                }
                else
                {
                    liContent.Text = "";
                }
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        #endregion

        protected override void Render(HtmlTextWriter writer)
        {
            // ASP.NET accepts RegisterForEventValidation only during Render. Registering the
            // button lets its postback pass event validation and reach SearchButton_Click.
            Page.ClientScript.RegisterForEventValidation(SearchButton.UniqueID);
            base.Render(writer);
        }
        #region 表单事件

        protected void SearchButton_Click(object sender, EventArgs e)
        {
            // The text box name uses the bound module's id (Settings_ModuleID), not this module's
            // own id, and surrounding spaces are trimmed.
            string key = WebHelper.GetStringParam(Request, string.Format("SctlText{0}", Settings_ModuleID), "").Trim();
            if (!string.IsNullOrEmpty(key))
            {
                // The term is URL-encoded into the Search parameter of the bound tab. An empty or
                // all-space term goes back to the current page's default URL instead.
                Response.Redirect(Globals.NavigateURL(Settings_TabID, "", "Search=" + HttpUtility.UrlEncode(key)));
            }
            else
            {
                Response.Redirect(Globals.NavigateURL());
            }
        }
        #endregion

        public ModuleActionCollection ModuleActions
        {
            get
            {
                // Returns a new, empty collection, so the module adds no items to its action menu.
                ModuleActionCollection Actions = new ModuleActionCollection();
                return Actions;
            }
        }
    }
}
