/*
 * Renders the photo detail view of the album module from one skin template. Page_Init checks that
 * a skin and theme are configured, renders Skin_PhotoDetail.html on the first request, and
 * registers the skin stylesheet, the effect stylesheet and their XML data with the page.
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
    public class View_Index_PhotoDetail : basePortalModule
    {
        #region 控件
        protected Literal liContent;
        protected PlaceHolder PhContent;
        #endregion

        #region 方法
        /// <summary>
        /// 绑定内容
        /// </summary>
        public void BindDataItem(XmlDBEntity XmlDB)
        {
            // The model is empty, so the template and TemplateFormat supply all photo data. The
            // placeholder is handed to the formatter before rendering, and the rendered text is
            // HTML-decoded before it is assigned to liContent.
            Hashtable ht = new Hashtable();
            TemplateFormat xf = new TemplateFormat(this);
            xf.PhContent = PhContent;
            liContent.Text = HttpUtility.HtmlDecode(ViewTemplate(XmlDB, "Skin_PhotoDetail.html", ht, xf));
        }
        #endregion


        #region 页面事件
        protected void Page_Init(object sender, EventArgs e)
        {
            try
            {
                // Without both a skin name and a skin theme, the view stays empty. Binding happens
                // only on a first request, while the styles and XML data are registered on every
                // request.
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
                        //装载特效样式
                        string EffectStyleKey = string.Format("{0}_{1}", Settings_EffectName, Settings_EffectThemeName);
                        // Uses the Effect settings and the Effects folder, not the SkinEffect pair
                        // used by the album detail view. Effect "Fade" with theme "Dark" gives
                        // "{ModulePath}Effects/Fade/Themes/Dark/Style.css".
                        string EffectStyleValue = string.Format("{0}Effects/{1}/Themes/{2}/Style.css", ModulePath, Settings_EffectName, Settings_EffectThemeName);
                        BindStyleFile(EffectStyleKey, EffectStyleValue);
                        #endregion
                        #region BIND XML
                        //装载皮肤XML数据 
                        BindXmlDBToPage(Skin, "Skin");
                        BindXmlDBToPage(Setting_EffectDB, "Effect");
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
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        #endregion
    }
}
