/*
 * Builds the module's management shell page. It picks the current section from the Token query
 * value, loads the menu definitions from an XML file, and renders both the left-hand menu and the
 * section's user control. Page_Init drives everything, calling BindContainer, BindLicense and
 * BindLeftMenu on every request so the dynamically loaded controls exist before view state and
 * postback events are processed. The menu collection is loaded lazily and cached in a field, so
 * the several reads of InitMenuTabCollection during one request share one XML parse. Admin-only
 * items are filtered both when drawing menu links and when loading the content control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DotNetNuke.Common;
using DotNetNuke.Services.Localization;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Modules;
using System.IO;
using DotNetNuke.Services.Exceptions;

namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Index_Manager : BasePage
    {
        #region Private Properties
        /// <summary>
        /// These query values are read in field initializers, so each is taken once when the page
        /// object is built for the request, through HttpContext.Current rather than the page's own
        /// Request property.
        /// </summary>
        public int AlbumID = WebHelper.GetIntParam(HttpContext.Current.Request, "ID", 0);
        public int CommentID = WebHelper.GetIntParam(HttpContext.Current.Request, "CommentID", 0); //评论ID

        private int CategoryID = WebHelper.GetIntParam(HttpContext.Current.Request, "CategoryID", 0);
        private int TagID = WebHelper.GetIntParam(HttpContext.Current.Request, "TagID", 0);
        private MessageTips mTips = new MessageTips();
        private MenuTabCollection _InitMenuTabCollection = new MenuTabCollection();
        #endregion

        #region Public Properties
        /// <summary>
        /// The current section key is always lower-cased. When the query string has no Token it
        /// falls back to "AlbumList" for the main module and "Effect_Options" otherwise, so the
        /// effective default is "albumlist" or "effect_options".
        /// </summary>
        public string Token
        {
            get
            {
                return WebHelper.GetStringParam(HttpContext.Current.Request, "Token", MainModule ? "AlbumList" : "Effect_Options").ToLower();
            }
        }

        /// <summary>
        /// True only when the hosting module's name is exactly "NorteNor.PhotoAlbums". It decides
        /// both the default Token and which menu XML file is loaded.
        /// </summary>
        private bool MainModule
        {
            get
            {
                if (!String.IsNullOrEmpty(ModuleConfiguration.ModuleName) && ModuleConfiguration.ModuleName == "NorteNor.PhotoAlbums")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The backing field starts as an empty collection, so the XML is read on the first access
        /// and reused afterwards. If the file yields no items, the Count check stays true and the
        /// file is read again on every access.
        /// </summary>
        public MenuTabCollection InitMenuTabCollection
        {
            get
            {
                if (_InitMenuTabCollection == null || _InitMenuTabCollection.Count < 1)
                {
                    // The path is built from ModulePath and mapped to a physical file. The
                    // dashboard file replaces it when the page is hosted by a different module.
                    string xmlpath = MapPath(string.Format("{0}Resource/xml/MenuTabs.xml", ModulePath));

                    if (!MainModule)
                    {
                        xmlpath = MapPath(string.Format("{0}Resource/xml/DashBoardMenuTabs.xml", ModulePath));
                    }
                    XmlFormat xf = new XmlFormat(xmlpath);
                    List<MenuTabItem> item = xf.ToList<MenuTabItem>();
                    foreach (var i in item)
                    {
                        _InitMenuTabCollection.Add(i);
                    }
                }
                return _InitMenuTabCollection;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// 菜单主题
        /// </summary>
        public void BindLeftMenu()
        {
            // Only top-level items (empty Parent) that are Visible are drawn, and admin-only ones
            // are skipped for non-administrators. Children are rendered by BindLeftMenuBySubmenu
            // and nested inside their parent's li.
            if (InitMenuTabCollection != null && InitMenuTabCollection.Count > 0)
            {
                List<MenuTabItem> mti = InitMenuTabCollection.ToList();

                StringBuilder menu = new StringBuilder();
                for (int i = 0; i < mti.Count; i++)
                {
                    if (string.IsNullOrEmpty(mti[i].Parent) && mti[i].Visible)
                    {
                        MenuTabItem currItem = mti[i];
                        if (!currItem.IsAdministrator || IsAdministrator)
                        {
                            string submenuTitle = string.Empty;
                            bool is_active = false;
                            bool is_dropdown = false;
                            // Children are found by matching their Parent to this item's Token. A
                            // parent with children becomes a dropdown and is marked active if any
                            // child matches the current Token.
                            List<MenuTabItem> submenu = InitMenuTabCollection.FindByParent(mti[i].Token);
                            if (submenu.Count > 0)
                            {
                                submenuTitle = BindLeftMenuBySubmenu(submenu, out is_active);
                                is_dropdown = true;
                            }

                            //Check Menu Select
                            if (currItem.Token.ToLower() == Token.ToLower())
                            {
                                is_active = true;
                            }

                            // Both sides of the Token comparison are lower-cased, so an item Token
                            // "AlbumList" matches a request Token "albumlist" and the item gets
                            // the "active open" classes.
                            string active_class = is_active ? "active open" : "";
                            string language = HttpUtility.UrlEncode(WebHelper.GetStringParam(this.Request, "language", PortalSettings.DefaultLanguage));
                            // Items with children or with no Src get a "javascript:;" link, so
                            // clicking only toggles the dropdown. Others link back to this page
                            // with their Token, the URL-encoded language (defaulting to the
                            // portal's default language) and any extra pairs from
                            // ConvertParameter.
                            string link = (submenu != null && submenu.Count > 0) || String.IsNullOrEmpty(currItem.Src) ? "javascript:;" : string.Format(@"{0}Index_Manager.aspx?PortalId={1}&TabId={2}&ModuleId={3}&Token={4}&language={5}{6}", ModulePath, PortalId, TabId, ModuleId, currItem.Token, language, ConvertParameter(currItem.Parameter));
                            string icon = string.IsNullOrEmpty(currItem.Icon) ? "" : string.Format(@"<i class=""{0}""></i>", currItem.Icon);

                            menu.AppendFormat(@"<li class=""{0}"">", active_class).AppendLine();
                            // ViewMenuText supplies the localized title. The empty "selected" span
                            // is always emitted, while the arrow icon is added only for dropdown
                            // parents.
                            menu.AppendFormat(@"<a href=""{0}"">{1} <span class=""title""> {2} </span> <span class=""selected""></span>", link, icon, ViewMenuText(currItem));
                            if (is_dropdown)
                            {
                                menu.Append(@"<i class=""icon-arrow""></i> ");
                            }
                            menu.Append(@"</a>").AppendLine();
                            menu.Append(submenuTitle).AppendLine();
                            menu.Append(@"</li>").AppendLine();
                        }
                    }
                }
                // The whole menu is written as raw markup into the Literal, replacing its previous
                // text.
                liLeftMenu.Text = menu.ToString();
            }
        }

        /// <summary>
        /// 生成左边菜单列表
        /// </summary>
        /// <param name="TokenItems">主菜单匹配子菜单Token</param>
        /// <param name="is_active"></param>
        /// <returns></returns>
        public string BindLeftMenuBySubmenu(List<MenuTabItem> TokenItems, out bool is_active)
        {
            // Returns the ul markup for the children and reports through is_active whether any
            // child matches the current Token, either by its own Token or by its Link value.
            StringBuilder menu = new StringBuilder();
            is_active = false;
            menu.Append(@"<ul class=""sub-menu"">").AppendLine();
            foreach (MenuTabItem item in TokenItems)
            {
                string active_class = string.Empty;
                // The active check runs before the Visible and administrator checks, so a hidden
                // or admin-only child that matches the current Token still opens its parent even
                // though it draws no li.
                if (item.Token.ToLower() == Token.ToLower() || (!string.IsNullOrEmpty(item.Link) && item.Link.ToLower() == Token.ToLower()))
                {
                    is_active = true;
                    active_class = "active open";
                }
                if (item.Visible)
                {
                    if (!item.IsAdministrator || IsAdministrator)
                    {
                        string language = HttpUtility.UrlEncode(WebHelper.GetStringParam(this.Request, "language", PortalSettings.DefaultLanguage));
                        string link = string.Format(@"{0}Index_Manager.aspx?PortalId={1}&TabId={2}&ModuleId={3}&Token={4}&language={5}{6}", ModulePath, PortalId, TabId, ModuleId, item.Token, language, ConvertParameter(item.Parameter));
                        string icon = string.IsNullOrEmpty(item.Icon) ? "" : string.Format(@"<i class=""{0}""></i>", item.Icon);

                        menu.AppendFormat("<li class=\"{0}\">", active_class).AppendLine();
                        menu.AppendFormat("<a href=\"{0}\">{1} <span class=\"title\"> {2} </span> </a>", link, icon, ViewMenuText(item)).AppendLine();
                        menu.Append("</li>").AppendLine();
                    }
                }
            }
            // The ul wrapper is emitted even when no child passes the filters, which produces an
            // empty sub-menu.
            menu.Append("</ul>").AppendLine();
            return menu.ToString();
        }

        /// <summary>
        /// 获取菜单语言版本
        /// </summary>
        /// <param name="item">MenuTabItem</param>
        /// <returns></returns>
        public string ViewMenuText(MenuTabItem item)
        {
            // The resource key is "Menu_" plus the token, so Token "AlbumList" looks up
            // "Menu_AlbumList". The item's Title is passed in the second position, where other
            // calls in this page pass English default text.
            string resourcekey = string.Format("Menu_{0}", item.Token);
            return ViewResourceText(resourcekey, item.Title);
        }

        /// <summary>
        /// 转换参数
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public string ConvertParameter(string parameter)
        {
            // Returns an empty string for null or empty input. Otherwise each entry from
            // Common.GetList is prefixed with "&", so entries "a=1" and "b=2" become "&a=1&b=2",
            // ready to append to a URL that already has a query string.
            StringBuilder p = new StringBuilder();
            if (!string.IsNullOrEmpty(parameter))
            {
                List<string> parameters = Common.GetList(parameter);
                foreach (var item in parameters)
                {
                    p.AppendFormat("&{0}", item);
                }
            }
            return p.ToString();
        }

        /// <summary>
        /// 绑定主容器
        /// </summary>
        public void BindContainer()
        {
            // An unknown Token yields a new MenuTabItem. Unless that item carries a Token, the
            // first branch is skipped, and only the literal token "error" loads a control.
            MenuTabItem InitItem = InitMenuTabCollection.ContainsKey(Token) ? InitMenuTabCollection[Token] : new MenuTabItem();
            if (InitItem != null && !String.IsNullOrEmpty(InitItem.Token) && !DesignMode)
            {
                //主模块管理皮肤有权限验证
                if (InitItem.IsAdministrator && !IsAdministrator)
                {
                    // Non-administrators asking for an admin-only section get no content. The
                    // placeholder is hidden and a localized warning is handed to the mTips field's
                    // Put.
                    phContainer.Visible = false;
                    mTips.MsgType = EnumTips.Warning;
                    mTips.Content = ViewResourceText("HasModuleAccess", "You are not permitted to access this page! :(");
                    mTips.Put();
                }
                else
                {
                    basePortalModule manager_content = new basePortalModule();
                    // The control path is the item's Src relative to this page's directory. If
                    // that file does not exist, nothing is added and the container stays empty
                    // without an error.
                    string manager_path = ResolveClientUrl(string.Format("{0}/{1}", TemplateSourceDirectory, InitItem.Src));
                    if (File.Exists(MapPath(manager_path)))
                    {
                        manager_content = (basePortalModule)LoadControl(manager_path);
                        manager_content.ModuleConfiguration = ModuleConfiguration;
                        // The control ID is the section Token, and its resource file is named
                        // after the control file plus ".resx", so localized text is looked up per
                        // section.
                        manager_content.ID = InitItem.Token;
                        manager_content.LocalResourceFile = Localization.GetResourceFile(this, string.Format("{0}.resx", InitItem.Src));
                        phContainer.Controls.Add(manager_content);
                    }
                }
                // The title is set even when access was denied, in the form "menu title - module
                // title - page name".
                Page.Title = string.Format("{0} - {1} - {2}", ViewMenuText(InitItem), ModuleConfiguration.ModuleTitle, PortalSettings.ActiveTab.LocalizedTabName);
            }
            else if (!string.IsNullOrEmpty(Token) && Token.ToLower() == "error")
            {
                basePortalModule manager_content = new basePortalModule();
                string manager_path = ResolveClientUrl(string.Format("{0}/{1}", TemplateSourceDirectory, "Manager_ErrorCatch.ascx"));
                if (File.Exists(MapPath(manager_path)))
                {
                    manager_content = (basePortalModule)LoadControl(manager_path);
                    manager_content.ModuleConfiguration = ModuleConfiguration;
                    manager_content.ID = "ErrorCatch";
                    manager_content.LocalResourceFile = Localization.GetResourceFile(this, string.Format("{0}.resx", "Manager_ErrorCatch.ascx"));
                    phContainer.Controls.Add(manager_content);
                }
                Page.Title = string.Format("{0} - {1}", "Error", ModuleConfiguration.ModuleTitle);
            }

            // The home link is set on every path and points back to the portal tab that hosts the
            // module.
            hlHome.NavigateUrl = Globals.NavigateURL(TabId);
        }

        /// <summary>
        /// 显示ControlBar
        /// </summary>
        public void BindLicense()
        {
            // Adds the License_Top control to phLicense only when its file exists; otherwise the
            // license area stays empty.
            basePortalModule license_content = new basePortalModule();
            string manager_path = ResolveClientUrl(string.Format("{0}/{1}", TemplateSourceDirectory, "License_Top.ascx"));
            if (File.Exists(MapPath(manager_path)))
            {
                license_content = (basePortalModule)LoadControl(manager_path);
                license_content.ModuleConfiguration = ModuleConfiguration;
                license_content.ID = "License_Top";
                license_content.LocalResourceFile = Localization.GetResourceFile(this, string.Format("{0}.resx", "License_Top.ascx"));
                phLicense.Controls.Add(license_content);
            }
        }
        #endregion

        #region Protected Events
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            // A new MessageTips is created here instead of using the mTips field, and PostHtml
            // receives the page itself. The label is shown only when that call returns non-empty
            // text.
            MessageTips mTips = new MessageTips();
            lblMessage.Text = mTips.PostHtml(this);

            if (!string.IsNullOrEmpty(lblMessage.Text))
                lblMessage.Visible = true;
            else
                lblMessage.Visible = false;
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            try
            {
                // VerificationAuthor runs first on every request, including postbacks.
                VerificationAuthor();
                if (!IsPostBack)
                {

                    //效验版本号
                    ModuleInfo objModule = ModuleConfiguration;
                    // The version labels are filled only on the first request; on postbacks the
                    // controls keep their values through view state.
                    litModuleTitle.Text = objModule.ModuleName;
                    litModuleVersion.Text = objModule.Version.ToString();
                    string link = string.Empty;
                    string update_version = string.Empty;
                    // LoadUpdateVersionBy2 returns the text for the update label. It also hands
                    // back the download link and the newer version number through out parameters,
                    // which feed the hyperlink and its tooltip.
                    litUpdateVersion.Text = Common.LoadUpdateVersionBy2("NorteNor.PhotoAlbums", objModule.Version, out link, out update_version);
                    hlModuleLink.NavigateUrl = link;
                    hlModuleLink.Attributes.Add("data-original-title", string.Format(ViewResourceText("latest_version", "Click to download the latest version:{0}"), update_version));

                }
                // These calls also run on postbacks, because controls added with LoadControl must
                // be recreated on each request during Init for their view state and events to be
                // restored.
                BindContainer();
                BindLicense();
                BindLeftMenu();
            }
            catch (Exception exc)
            {
                // Any exception from the steps above goes to DotNetNuke's module-load exception
                // handling instead of failing the whole page request.
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        } 
        #endregion

    }
}
