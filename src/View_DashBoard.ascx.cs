/*
 * Dashboard view of the album module. Page_Init shows any message passed in the query string and
 * always loads View_DashBoardInfo.ascx into phContainer, using the lower-cased Token as that
 * control's ID. Page_Load checks the licence on the first request and then registers the view
 * scripts. A failed first-request licence check returns before LoadViewScript.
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
using DotNetNuke.Services.FileSystem;
using DotNetNuke.Entities.Users;
using DotNetNuke.Security;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Services.Localization;
using NorteNor.Modules.License2;
using DotNetNuke.Security.Roles;



namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 文件构架的ascx.cs类
    /// </summary>
    public class View_DashBoard : basePortalModule, IActionable
    {
        #region Controls

        protected Panel plLicense;
        protected PlaceHolder phScript;
        protected PlaceHolder phContainer;
        protected Panel pnlTrial;
        protected Literal litTrial;
        protected Label lblMessages;

        #endregion

        #region Properties 属性
        //根据参数Token 绑定指定条目的功能
        #region Token参数


        public string Token = WebHelper.GetStringParam(HttpContext.Current.Request, "Token", "List").ToLower();

        #endregion

        #endregion

        /// <summary>
        /// Loads the same child control whatever the Token; Token only becomes its ID.
        /// </summary>
        private void BindContainer()
        {
            PortalModuleBase objPortalModuleBase = new PortalModuleBase();
            string UserControlSrc = "View_DashBoardInfo.ascx";

            string strPath = ResolveClientUrl(string.Format("{0}/{1}", TemplateSourceDirectory, UserControlSrc));
            // The loaded control must derive from basePortalModule or the cast throws; it receives
            // this module's configuration and a resource file named after the control plus
            // ".resx".
            objPortalModuleBase = (basePortalModule)LoadControl(strPath);
            objPortalModuleBase.ID = Token;
            objPortalModuleBase.ModuleConfiguration = ModuleConfiguration;
            objPortalModuleBase.LocalResourceFile = Localization.GetResourceFile(this, string.Format("{0}.resx", UserControlSrc));
            phContainer.Controls.Add(objPortalModuleBase);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    //授权验证
                    if (!LoadLicense())
                    {
                        if (Request["token"] != null && Request["token"] == "license") return;
                        else return;
                    }
                }
                LoadViewScript();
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
                //提示信息
                if (Request.QueryString["Message"] != null)
                {
                    // Any "warning" query value switches the message to red.
                    if (Request.QueryString["warning"] != null)
                    {
                        lblMessages.ForeColor = System.Drawing.Color.Red; ;
                    }
                    // The message is HTML-encoded before display, since it comes straight from the
                    // query string.
                    lblMessages.Text = HttpUtility.HtmlEncode(Request.QueryString["Message"]);
                    lblMessages.Visible = true;
                }
                else
                {
                    lblMessages.Visible = false;
                }
                // Added in Init on every request so the child control exists before view state and
                // postback events are processed.
                BindContainer();
            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        /// <summary>
        /// 权限检验
        /// </summary>
        /// <returns></returns>
        private bool LoadLicense()
        {
            bool AuthBoolean = false;
            // BaseModuleName is set before Authorization is read.
            this.BaseModuleName = "NorteNor.PhotoAlbums";
            AuthorizationEntity _Autho = new AuthorizationEntity();
            try
            {
                // Any exception while reading Authorization is swallowed, and the freshly
                // constructed entity is kept instead.
                _Autho = base.Authorization;
            }
            catch { }

            if (base.IsExpiration)
            {
                lblMessages.Text = Localization.GetString("Overdue", Localization.GetResourceFile(this, "License.ascx.resx"));
                lblMessages.Visible = true;
                // An expired licence shows the overdue message and hides the licence panel and
                // trial notice; this is the only false result.
                plLicense.Visible = false;
                litTrial.Visible = false;
                AuthBoolean = false;
            }
            //企业体验级别    
            else if (_Autho.ModuleEdition == 0)
            {
                // Edition 0 is shown as the trial version.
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
            litTrial.Text = "<span class=\"Normal\">Trial Version, </span><span class=\"Normal\">Powered By </span><a class=\"Normal\" style=\"color:red\"  href=\"http://www.nortenor.example\">NorteNor</a>";
            return AuthBoolean;

        }

        #region Optional Interfaces

        public ModuleActionCollection ModuleActions
        {
            get
            {
                ModuleActionCollection Actions = new ModuleActionCollection();
                // Two Edit-level menu actions, Effect_Options and Effect_List, each linking
                // through xUrl with its key.
                Actions.Add(GetNextActionID(), Localization.GetString("Effect_Options", this.LocalResourceFile), "AddContent.Action", "", "settings.gif", xUrl("Effect_Options"), false, SecurityAccessLevel.Edit, true, false);
                Actions.Add(GetNextActionID(), Localization.GetString("Effect_List", this.LocalResourceFile), "AddContent.Action", "", "settings.gif", xUrl("Effect_List"), false, SecurityAccessLevel.Edit, true, false);
                return Actions;
            }
        }

        #endregion
    }
}
