/*
 * Hosts the photo-album module's main view. On Init it shows an optional message from the query
 * string and loads one child control into phContainer: album detail, photo detail or album list,
 * chosen by AlbumID and the Token parameter. On the first Load it sets the navigation links by
 * edit permission and administrator status, then applies the license state to the message and
 * trial panels. Token is read from the request once, when the control is constructed, and also
 * becomes the child control's ID.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Web.Security;
using System.Web.Caching;
using System.Web.Script.Serialization;
using DotNetNuke;
using DotNetNuke.Common;
using DotNetNuke.Common.Utilities;
using DotNetNuke.UI.Modules;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;
using DotNetNuke.Entities.Host;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Services.Localization;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Security.Roles;
using DotNetNuke.Security;
using DotNetNuke.Entities.Icons;
using NorteNor.Modules.License2;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// View_Index.ascx.cs
    /// </summary>
    public class View_Index : basePortalModule, IActionable
    {
        protected Panel panNavigation;
        protected HyperLink hlAddNew;
        protected HyperLink hlManager;
        protected HyperLink hlLicense;
        protected Panel plLicense;
        protected PlaceHolder phScript;
        protected PlaceHolder phContainer;
        protected Panel pnlTrial;
        protected Literal litTrial;
        protected Label lblMessages;

        /// <summary>
        /// A field initializer, so it reads the current request during construction; it is
        /// lower-cased and defaults to "list".
        /// </summary>
        public string Token = WebHelper.GetStringParam(HttpContext.Current.Request, "Token", "List").ToLower();

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                LoadViewScript();
                if (!IsPostBack)
                {
                    // The navigation panel appears only to signed-in users (UserId > 0) who have
                    // Edit access to the module's content.
                    panNavigation.Visible = UserId > 0 && DotNetNuke.Security.Permissions.ModulePermissionController.HasModuleAccess(SecurityAccessLevel.Edit, "CONTENT", ModuleConfiguration);
                    hlLicense.NavigateUrl = xUrl("License");
                    // The license link is shown only to administrators.
                    hlLicense.Visible = IsAdministrator;
                    hlManager.NavigateUrl = xUrl();
                    hlAddNew.NavigateUrl = xUrl("Album");
                    // Besides returning a result, LoadLicense sets the message label and the trial
                    // panel visibility.
                    if (!LoadLicense())
                    {
                        if (Request["token"] != null && Request["token"] == "license")
                        {

                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exceptions.ProcessModuleLoadException(this, ex);
            }
        }
        /// <summary>
        /// Handles the Init event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void Page_Init(object sender, EventArgs e)
        {
            try
            {
                // The Message text is HTML-encoded before display; the mere presence of a
                // "warning" parameter turns it red.
                if (Request.QueryString["Message"] != null)
                {
                    if (Request.QueryString["warning"] != null)
                    {
                        lblMessages.ForeColor = System.Drawing.Color.Red;
                    }
                    lblMessages.Text = HttpUtility.HtmlEncode(Request.QueryString["Message"]);
                    lblMessages.Visible = true;
                }
                else
                {
                    lblMessages.Visible = false;
                }

                // The child control is created during Init on every request, postbacks included,
                // so it takes part in the rest of the page lifecycle and its own Page_Init runs.
                BindContainer();
            }
            catch (Exception ex)
            {
                Exceptions.ProcessModuleLoadException(this, ex);
            }
        }
        /// <summary>
        /// 绑定Container
        /// </summary>
        private void BindContainer()
        {
            PortalModuleBase ModuleBase = new PortalModuleBase();
            string ViewContainerName = "View_Index_AlbumList.ascx";
            // A positive AlbumID takes precedence over Token; otherwise "photo" selects the photo
            // detail and any other token the album list.
            if (AlbumID > 0)
            {
                ViewContainerName = "View_Index_AlbumDetail.ascx";
            }else
            {
                //数据种类
                if (Token.ToLower() == "photo")
                {
                    ViewContainerName = "View_Index_PhotoDetail.ascx";
                }else
                {
                    //数据列表
                    ViewContainerName = "View_Index_AlbumList.ascx";
                }
            }
            
            var phContainerPath = ResolveClientUrl(string.Format("{0}/{1}", TemplateSourceDirectory, ViewContainerName));
            // The loaded .ascx must derive from basePortalModule, or the cast throws and
            // Page_Init's catch reports a load error.
            ModuleBase = (basePortalModule)LoadControl(phContainerPath);
            // The child's ID equals the lower-cased Token, e.g. "list".
            ModuleBase.ID = Token;
            // The child shares this module's configuration, so its ModuleId and settings match the
            // host's.
            ModuleBase.ModuleConfiguration = ModuleConfiguration;
            // The resource file is named after the chosen control, e.g.
            // "View_Index_AlbumList.ascx.resx".
            ModuleBase.LocalResourceFile = Localization.GetResourceFile(this, string.Format("{0}.resx", ViewContainerName));
            phContainer.Controls.Add(ModuleBase);
        }
        /// <summary>
        /// 加载license
        /// </summary>
        /// <returns></returns>
        private bool LoadLicense()
        {
            bool flag = false;
            AuthorizationEntity El = new AuthorizationEntity();
            try
            {
                // A failure reading Authorization is swallowed; El then stays a fresh
                // AuthorizationEntity, and its ModuleEdition decides the trial branch below.
                El = Authorization;
            }
            catch { }

            // When expired, the overdue message is shown, the license and trial pieces are hidden,
            // and false is returned.
            if (IsExpiration)
            {
                lblMessages.Text = Localization.GetString("Overdue", Localization.GetResourceFile(this, "License.ascx.resx"));
                lblMessages.Visible = true;
                plLicense.Visible = false;
                litTrial.Visible = false;
                flag = false;
            }
            else
            {
                // Edition 0 shows the trial panel and text; any other edition hides them. Both
                // paths return true.
                if (El.ModuleEdition == 0)
                {
                    litTrial.Visible = true;
                    pnlTrial.Visible = true;
                    flag = true;
                }
                else
                {
                    litTrial.Visible = false;
                    pnlTrial.Visible = false;
                    flag = true;
                }
            }
            // The trial text is always assigned; only the visibility set above decides whether it
            // shows.
            litTrial.Text = "<span class=\"Normal\">Trial Version, </span><span class=\"Normal\">Powered By </span><a class=\"Normal\" style=\"color:red\"  href=\"http://www.vendor.example\">NorteNor</a>";
            return flag;
        }
        #region ModuleActions
        /// <summary>
        /// Registers the module actions required for interfacing with the portal framework
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public ModuleActionCollection ModuleActions
        {
            get
            {
                // A new, empty collection on each access, so the module adds no entries to the
                // action menu.
                var Actions = new ModuleActionCollection();
                return Actions;
            }
        }
        #endregion
    }
}
