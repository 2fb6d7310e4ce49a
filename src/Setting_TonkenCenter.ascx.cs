/*
 * Builds the module's tabbed management screen. It reads the Token, CommentID, CategoryID and
 * TagID query values when the control is constructed, and turns them into a TokenCollection of
 * top-level tabs. Each tab has a label item, a current item and child links, and some tabs and
 * links appear only for administrators. Page_Init renders the tab strip in BindContainer and binds
 * the same list to a repeater. For the one tab whose item matches Token, the repeater loads the
 * child control named by that item's Src into the row's placeholder, under a bar of child links.
 * Page_Load checks the licence, and Page_PreRender shows any pending message.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using DotNetNuke.Common;
using DotNetNuke.Services.FileSystem;
using DotNetNuke.Entities.Users;
using DotNetNuke.Security;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Services.Exceptions;
using System.Collections.Generic;
using DotNetNuke.Security.Roles;
using DotNetNuke.Services.Localization;
using NorteNor.Modules.License2;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Management host control: one Token query value decides which tab is active and which child
    /// control is loaded inside it.
    /// </summary>
    public class Setting_TonkenCenter : basePortalModule, IActionable
    {
        #region Controls

        protected Panel plLicense;
        protected Literal liDisplayAdmin;
        protected PlaceHolder phScript;
        protected Literal litModuleTitle;
        protected Literal litModuleVersion;
        protected Literal litUpdateVersion;
        protected Literal litLicense;
        protected Label lblVersionBy;
        protected LinkButton lbBack;
        protected Label lblBack;
        protected Label lblBuyIt;
        protected Label Label2;
        protected Label Label4;
        protected Label Label5;
        protected Label lblSkinName;
        protected Label lblEffectName;
        protected Label lblMessage;
        protected Literal LiJqueryTabs;
        protected Repeater rpJqueryPanels;
        protected Panel pnlTrial;
        protected Literal litTrial;
        protected Label lblMessages;

        #endregion

        #region Property

        //根据参数Token 绑定指定条目的功能
        #region Token参数


        public string Token = WebHelper.GetStringParam(HttpContext.Current.Request, "Token", "ManagerList").ToLower();

       

        #endregion

         #region 评论参数


        /// <summary>
        /// Read from the request when the control instance is created, falling back to 0.
        /// </summary>
        public int CommentID = WebHelper.GetIntParam(HttpContext.Current.Request, "CommentID", 0);

        #endregion

        #region 分类参数

        /// <summary>
        /// Read at construction; a value above 0 adds a "New Category" child link to the Category
        /// tab.
        /// </summary>
        private int CategoryID = WebHelper.GetIntParam(HttpContext.Current.Request, "CategoryID", 0);

        #endregion 

        #region 标签参数

        /// <summary>
        /// Read at construction; a value above 0 adds a "New Tag" child link to the Tags tab.
        /// </summary>
        private int TagID = WebHelper.GetIntParam(HttpContext.Current.Request, "TagID", 0);

        #endregion 

        #region TokenCollection 系统基础模块方法集合
        /// <summary>
        /// Starts empty, so the first read of InitTokenCollection fills it.
        /// </summary>
        private TokenCollection _InitTokenCollection = new TokenCollection();

        public TokenCollection InitTokenCollection
        {
            get
            {
                // Built lazily on first use. BindTokenCollection always adds at least the comment
                // tab, so after one build the collection is reused for the rest of the request.
                if (_InitTokenCollection == null || _InitTokenCollection.Count < 1)
                {
                    BindTokenCollection();
                }
                return _InitTokenCollection;
            }
        }

        /// <summary>
        ///定义动作及权限
        /// </summary>
        private void BindTokenCollection()
        {
            // Replaces any earlier collection so tabs are never added twice.
            _InitTokenCollection = new TokenCollection();
            List<string> _list = new List<string>();
            TokenItem tokenItem = new TokenItem();
            ////ManagerList&ManagerInfo
            if (Token.Equals("ManagerInfo", StringComparison.CurrentCultureIgnoreCase))
                tokenItem = new TokenItem("ManagerInfo", "Manage Info", "Setting_ManagerInfo.ascx");
            else if (Token.Equals("ImportExport", StringComparison.CurrentCultureIgnoreCase))
                tokenItem = new TokenItem("ImportExport", "Import Export", "Setting_ManagerImportExport.ascx");
            else
                tokenItem = new TokenItem("ManagerList", "Manage List", "Setting_ManagerList.ascx");
            // ThisItem is the tab's own label and link target, while the outer item describes the
            // page actually requested inside the tab. With Token "importexport", the outer item is
            // ImportExport, but the tab still reads "Manage List" and links to ManagerList.
            tokenItem.ThisItem = new TokenItem("ManagerList", "Manage List", "Setting_ManagerList.ascx");
            tokenItem.ChildList.Add(new TokenItem("ManagerInfo", "New Item", "Setting_ManagerInfo.ascx"));
            tokenItem.ChildList.Add(new TokenItem("ManagerList", "Manage List", "Setting_ManagerList.ascx"));
            // Only administrators get the Import Export child link.
            if(IsAdministrator)
                tokenItem.ChildList.Add(new TokenItem("ImportExport", "Import Export", "Setting_ManagerImportExport.ascx"));
            _InitTokenCollection.Add(tokenItem);

            // 管理分类
            if (IsAdministrator)
            {
                // The Category and Tags tabs exist only for administrators, so a non-administrator
                // requesting those tokens finds no matching key and no panel is loaded.
                tokenItem = new TokenItem("Category", "Category", "Setting_Category.ascx");
                // The "New Category" link is added only while a CategoryID is present in the
                // query.
                if (CategoryID > 0)
                    tokenItem.ChildList.Add(new TokenItem("Category", "New Category", "Setting_Category.ascx"));
                tokenItem.ThisItem = new TokenItem("Category", "Category", "Setting_Category.ascx");
                _InitTokenCollection.Add(tokenItem);

                // 管理标签
                tokenItem = new TokenItem("Tags", "Tags", "Setting_Tag.ascx");
                // Same rule for tags: "New Tag" appears only when TagID is above 0.
                if (TagID > 0)
                    tokenItem.ChildList.Add(new TokenItem("Tags", "New Tag", "Setting_Tag.ascx"));
                tokenItem.ThisItem = new TokenItem("Tags", "Tags", "Setting_Tag.ascx");
                _InitTokenCollection.Add(tokenItem);
            }

            ////CommentApproved&CommentPending

            if (Token == "commentpending")
                tokenItem = new TokenItem("CommentPending", "Pending", "Setting_CommentList.ascx");
            else if (Token == "commentspam")
                tokenItem = new TokenItem("CommentSpam", "Spam", "Setting_CommentList.ascx");
            else
                tokenItem = new TokenItem("CommentList", "Approved", "Setting_CommentList.ascx");
            // Token is already lower-case, so plain equality works here. With Token "commentspam",
            // the outer item becomes CommentSpam, and the tab shows "Comment List" and is marked
            // selected.
            tokenItem.ThisItem = new TokenItem("CommentList", "Comment List", "Setting_CommentList.ascx");
            tokenItem.ChildList.Add(new TokenItem("CommentPending", "Pending", "Setting_CommentList.ascx"));
            tokenItem.ChildList.Add(new TokenItem("CommentList", "Approved", "Setting_CommentList.ascx"));
            tokenItem.ChildList.Add(new TokenItem("CommentSpam", "Spam", "Setting_CommentList.ascx"));
            // The comment-settings shortcut is listed under comments only for administrators.
            if(IsAdministrator)
                tokenItem.ChildList.Add(new TokenItem("CommentSettings", "Comment Settings", "Setting_Option_Comment.ascx"));
            _InitTokenCollection.Add(tokenItem);



            // 设置&皮肤管理
            if (IsAdministrator)
            {
                // Skin tab: the outer item follows the requested skin page, defaulting to Skin
                // Options, while the tab label and link always point at Skin Options.
                if (Token.Equals("Skin_Theme", StringComparison.CurrentCultureIgnoreCase))
                    tokenItem = new TokenItem("Skin_Theme", "Install theme", "Setting_Skin_Theme.ascx");
                else if (Token.Equals("Skin_Skins", StringComparison.CurrentCultureIgnoreCase))
                    tokenItem = new TokenItem("Skin_Skins", "Skin List", "Setting_Skins.ascx");
                else if (Token.Equals("Skin_Style", StringComparison.CurrentCultureIgnoreCase))
                    tokenItem = new TokenItem("Skin_Style", "Theme style", "Setting_Skin_Style.ascx");
                else
                    tokenItem = new TokenItem("Skin_Options", "Skin Options", "Setting_Skin_Options.ascx");
                tokenItem.ChildList.Add(new TokenItem("Skin_Options", "Skin Options", "Setting_Skin_Options.ascx"));
                tokenItem.ChildList.Add(new TokenItem("Skin_Skins", "Skin List", "Setting_Skins.ascx"));
                tokenItem.ChildList.Add(new TokenItem("Skin_Theme", "Install theme", "Setting_Skin_Theme.ascx"));
                tokenItem.ChildList.Add(new TokenItem("Skin_Style", "Theme style", "Setting_Skin_Style.ascx"));
                tokenItem.ThisItem = new TokenItem("Skin_Options", "Skin Options", "Setting_Skin_Options.ascx");
                _InitTokenCollection.Add(tokenItem);
            }

            // 效果&效果管理
            if (IsAdministrator)
            {
                // Effect tab, built the same way as the skin tab with Effect Options as default
                // and label.
                if (Token.Equals("Effect_Theme", StringComparison.CurrentCultureIgnoreCase))
                    tokenItem = new TokenItem("Effect_Theme", "Install theme", "Setting_Effect_Theme.ascx");
                else if (Token.Equals("Effect_Effects", StringComparison.CurrentCultureIgnoreCase))
                    tokenItem = new TokenItem("Effect_Effects", "Effect List", "Setting_Effects.ascx");
                else if (Token.Equals("Effect_Style", StringComparison.CurrentCultureIgnoreCase))
                    tokenItem = new TokenItem("Effect_Style", "Theme style", "Setting_Effect_Style.ascx");
                else
                    tokenItem = new TokenItem("Effect_Options", "Effect Options", "Setting_Effect_Options.ascx");
                tokenItem.ChildList.Add(new TokenItem("Effect_Options", "Effect Options", "Setting_ManagerOptions.ascx"));
                tokenItem.ChildList.Add(new TokenItem("Effect_Effects", "Effect List", "Setting_Effects.ascx"));
                tokenItem.ChildList.Add(new TokenItem("Effect_Theme", "Install theme", "Setting_Effect_Theme.ascx"));
                tokenItem.ChildList.Add(new TokenItem("Effect_Style", "Theme style", "Setting_Effect_Style.ascx"));
                tokenItem.ThisItem = new TokenItem("Effect_Options", "Effect Options", "Setting_Effect_Options.ascx");
                _InitTokenCollection.Add(tokenItem);
            }




            ////设置
            if (IsAdministrator)
            {
                // Settings tab: the requested settings page becomes the current item, and the tab
                // label stays "Settings".
                if (Token == "addthis")
                    tokenItem = new TokenItem("AddThis", "AddThis Settings", "Setting_Option_AddThis.ascx");
                else if (Token == "commentsettings")
                    tokenItem = new TokenItem("CommentSettings", "Comment Settings", "Setting_Option_Comment.ascx");
                else if (Token.Equals("jQuerySettings", StringComparison.CurrentCultureIgnoreCase))
                    tokenItem = new TokenItem("jQuerySettings", "jQuery Settings", "Setting_jQuery.ascx");
                else
                    tokenItem = new TokenItem("Setting", "Settings", "Setting_Options.ascx");
                tokenItem.ThisItem = new TokenItem("Setting", "Settings", "Setting_Options.ascx");
                tokenItem.ChildList.Add(new TokenItem("Setting", "Settings", "Setting_Options.ascx"));
                tokenItem.ChildList.Add(new TokenItem("AddThis", "AddThis Settings", "Setting_Option_AddThis.ascx"));
                tokenItem.ChildList.Add(new TokenItem("CommentSettings", "Comment Settings", "Setting_Option_Comment.ascx"));
                tokenItem.ChildList.Add(new TokenItem("jQuerySettings", "jQuery Settings", "Setting_jQuery.ascx"));
                _InitTokenCollection.Add(tokenItem);
                //// License 注册码
                tokenItem = new TokenItem("License", "License", "License.ascx");
                // The License tab has no ThisItem and no children, so its own token and title are
                // used for the tab and its panel has an empty link bar.
                _InitTokenCollection.Add(tokenItem);
            }
            
        }

        #endregion
        #endregion

        #region 事件管理

        #region Page_Init事件
        /// <summary>
        /// Runs on every request, postbacks included, so the repeater and the child control it
        /// loads are recreated before postback events are raised.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    // Module title, version and update notice are filled only on the first
                    // request.
                    ModuleInfo objModule = new ModuleController().GetModule(ModuleId, TabId);
                    litModuleTitle.Text = objModule.ModuleName;
                    litModuleVersion.Text = objModule.Version;
                    litUpdateVersion.Text = Common.LoadUpdateVersion(objModule.ModuleName, objModule.Version);
                }
                // LoadManagerScript runs before BindContainer, so scripts are registered before
                // the panels are built.
                LoadManagerScript();
                BindContainer();
            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        #endregion

        #region Page_Load事件
        /// <summary>
        /// First-request only: shows the selected effect and skin as "name -&gt; theme" and checks
        /// the licence.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                lblEffectName.Text = string.Format("{0} -> {1}", Settings_EffectName, Settings_EffectThemeName);
                lblSkinName.Text = string.Format("{0} -> {1}", Settings_SkinName, Settings_SkinThemeName);

                if (DisplayAdminOption == false)
                {
                    // The doubled braces come out as single braces, giving a style rule that hides
                    // every .displayadmin element inside plLicense.
                    liDisplayAdmin.Text = string.Format("<style>#{0} .displayadmin{{ display:none;}}</style>", plLicense.ClientID);
                }


                // A false result only ends Page_Load early; LoadLicense has already set the expiry
                // message.
                Boolean aBoolean = LoadLicense();
                if (!aBoolean)
                {
                    if (Request["token"] != null && Request["token"] == "license") return;
                    else return;
                }


            }

        }
        #endregion

        #region Page_PreRender 统一的信息提示
        /// <summary>
        /// 统一的信息管理
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            // PreRender runs after the event handlers, so messages posted by child controls during
            // a postback are shown on the same response.
            MessageTips messageTips = new MessageTips();
            this.lblMessage.Text = messageTips.Post(this);
            // The label is visible only when MessageTips returned text.
            if (!string.IsNullOrEmpty(this.lblMessage.Text))
                this.lblMessage.Visible = true;
            else
                this.lblMessage.Visible = false;
        }
        #endregion

        #region rpPanels_OnItemDataBound 绑定修改文章面板内容内部事件

        #region 绑定容器层处理对应操作
        /// <summary>
        /// 绑定容器
        /// </summary>
        private void BindContainer()
        {
            // Writes the tab strip as li markup into LiJqueryTabs, and binds the same list to
            // rpJqueryPanels so each tab gets a panel row with the same index.
            if (InitTokenCollection != null && InitTokenCollection.Count > 0)
            {
                List<TokenItem> _list = InitTokenCollection.ToList();
                rpJqueryPanels.DataSource = _list;
                rpJqueryPanels.DataBind();
                StringBuilder _sb = new StringBuilder();
                for (int i = 0; i < _list.Count; i++)
                {
                    TokenItem item = _list[i];
                    // Title and link come from ThisItem when one is set, so a tab always links to
                    // its default page rather than the sub-page being viewed.
                    if (item.ThisItem != null)
                        item = item.ThisItem;
                    string strCurrent = string.Empty;
                    // A tab is marked active when Token matches either its current item or its
                    // ThisItem. With Token "skin_theme", the skin tab matches through its outer
                    // item even though its label item is Skin_Options.
                    if (Token.ToLower() == _list[i].Token.ToLower() || (_list[i].ThisItem != null && _list[i].ThisItem.Token.ToLower() == Token.ToLower()))
                        strCurrent = "ui-tabs-selected ui-state-active";
                    // EditUrl targets the "Manager" control key with the item's UrlItems as
                    // parameters; the li id is "tab" followed by the item's token.
                    _sb.AppendFormat("<li id=\"tab{3}\" class=\"ui-state-default ui-corner-top {4}\"><a href=\"{2}\">{1}</a></li>", i + 1, item.Title, EditUrl("", "", "Manager", item.UrlItems), item.Token, strCurrent)
                        .AppendLine();
                }
                LiJqueryTabs.Text = _sb.ToString();
            }
        }

        /// <summary>
        /// 权限检验
        /// </summary>
        /// <returns></returns>
        private bool LoadLicense()
        {
            // Returns false only when the licence has expired; trial and full editions both return
            // true.
            bool AuthBoolean = false;

            // ViewManagerAuthentication is read before IsExpiration is checked.
            AuthorizationEntity _Autho = base.ViewManagerAuthentication();
            if (base.IsExpiration)
            {
                lblMessages.Text = Localization.GetString("Overdue", Localization.GetResourceFile(this, "License.ascx.resx"));
                lblMessages.Visible = true;
                litTrial.Visible = false;
                AuthBoolean = false;
            }
            //企业体验级别    
            else if (_Autho.ModuleEdition == 0)
            {
                // Edition 0 is handled as the trial level: the trial notice and panel are shown.
                litTrial.Visible = true;
                pnlTrial.Visible = true;
                AuthBoolean = true;
            }
            else
            {
                litTrial.Visible = false;
                pnlTrial.Visible = false;
                AuthBoolean = true;
            }

            // Turns the numeric edition into its VersionType text for display.
            litLicense.Text = EnumHelper.GetEnumTextVal(_Autho.ModuleEdition, typeof(VersionType));
            litTrial.Text = "<span class=\"Normal\">Trial Version, </span><span class=\"Normal\">Powered By </span><a class=\"Normal\" style=\"color:red\"  href=\"http://www.nortenor.example\">NorteNor</a>";
            return AuthBoolean;
        }
        #endregion


        /// <summary>
        /// Handles each top-level tab row. Only the row whose item token equals Token gets a loaded
        /// child control and a link bar; the other rows get a hidden panel div.
        /// </summary>
        protected void rpJqueryPanels_OnItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                PlaceHolder _ph = e.Item.FindControl("phContainer") as PlaceHolder;
                Literal _literal = e.Item.FindControl("LiContainer") as Literal;
                TokenItem _item = e.Item.DataItem as TokenItem;
                // Nothing is written for any row unless Token is a key of the collection, for
                // example a non-administrator requesting "category".
                if (_ph != null && InitTokenCollection.Count > 0 && _item != null && InitTokenCollection.ContainsKey(Token))
                {
                    TokenItem item = InitTokenCollection[Token];
                    // Both the looked-up item and this row's item must carry the requested token;
                    // this limits loading to a single row.
                    if (item != null && item.Token.ToLower() == Token.ToLower() && _item.Token.ToLower() == Token.ToLower())
                    {
                        PortalModuleBase objPortalModuleBase = new PortalModuleBase();
                        // The child control path is the item's Src resolved against this control's
                        // directory.
                        string strPath = ResolveClientUrl(string.Format("{0}/{1}", TemplateSourceDirectory, item.Src));
                        objPortalModuleBase = (PortalModuleBase)LoadControl(strPath);
                        // The loaded control gets this module's configuration, Token as its ID,
                        // and a resource file named after its Src plus ".resx".
                        objPortalModuleBase.ModuleConfiguration = ModuleConfiguration;
                        objPortalModuleBase.ID = item.Token;
                        objPortalModuleBase.LocalResourceFile = Localization.GetResourceFile(this, string.Format("{0}.resx", item.Src));
                        // The control is added when the user can edit the module or when
                        // Common.ViewDNNVersion gives 700 or more; otherwise a localized
                        // permission message is shown in its place.
                        if (base.IsEditable || Convert.ToInt32(Common.ViewDNNVersion(this)) >= 700)
                        {

                            _ph.Controls.Add(objPortalModuleBase);
                        }
                        else
                        {
                            Label lb = new Label();
                            lb.CssClass = "SubHead";
                            lb.Text = Localization.GetString("lblPopedomMessage.Text", this.LocalResourceFile);
                            _ph.Controls.Add(lb);
                        }

                        StringBuilder _lis = new StringBuilder();
                        foreach (TokenItem childItem in item.ChildList)
                        {
                            // Token is lower-case, so a child link is flagged ChildCurrent when
                            // its lower-cased token equals Token.
                            _lis.AppendFormat(" &nbsp; <a href=\"{0}\" class=\"link_button {2}\">{1}</a>  ", EditUrl("", "", "Manager", childItem.UrlItems), childItem.Title, childItem.Token.ToLower() == Token ? "ChildCurrent" : "");
                        }
                        // Opens the visible panel div and writes the child link bar; the loaded
                        // control in the placeholder renders after it.
                        _literal.Text = string.Format("<div id=\"tabs-{0}\" class=\"ui-tabs-panel ui-widget-content ui-corner-bottom {1}\">{2}", e.Item.ItemIndex + 1, "", _lis.ToString());
                    }
                    else
                    {
                        // Non-active rows open the same div with ui-tabs-hide added, and show no
                        // links.
                        _literal.Text = string.Format("<div id=\"tabs-{0}\" class=\"ui-tabs-panel ui-widget-content ui-corner-bottom {1}\">", e.Item.ItemIndex + 1, "ui-tabs-hide");
                    }
                }
            }
        }

        protected void lbBack_Click(object sender, EventArgs e)
        {
            // Returns to the page's default view without any control key.
            Response.Redirect(Globals.NavigateURL());
        }
        #endregion

        #endregion



        #region Optional Interfaces

        /// <summary>
        /// No module menu actions are offered from this screen.
        /// </summary>
        public ModuleActionCollection ModuleActions
        {
            get
            {
                ModuleActionCollection Actions = new ModuleActionCollection();
                return Actions;
            }
        }

        #endregion
    }
}
