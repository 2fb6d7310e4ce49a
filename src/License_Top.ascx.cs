/*
 * Shows the module's license state as a button-styled link at the top of the manager page. On the
 * first request BingDataItem reads the authorization entity and chooses one of three displays:
 * expired, edition 0, or any other edition. Each display sets its own text and tooltip.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DotNetNuke.Services.Localization;
using DotNetNuke.Entities.Users;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Common;
using DotNetNuke.Common.Utilities;
using System.Text;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Security.Permissions;
using NorteNor.Modules.License2;

namespace NorteNor.Modules.PhotoAlbums
{
    public partial class License_Top : basePortalModule
    {
        #region Protected Events
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The link is filled only on the first load; postbacks keep its text, tooltip and
                // class from view state.
                BingDataItem();
            }
        }
        #endregion
        #region Public Methods
        public void BingDataItem()
        {
            string CurrentVersion = ViewResourceText("Version", "version");
            AuthorizationEntity ae = new AuthorizationEntity();
            try
            {
                // Any exception from reading Authorization is swallowed, which leaves ae as a
                // freshly constructed entity so the edition checks below still run.
                ae = Authorization;
                
            }
            catch
            {
                
            }
            
            // Expiration takes precedence over the edition. Its tooltip text comes from
            // License.ascx.resx rather than this control's own resources.
            if (IsExpiration)
            {
                hlVersion.Text = string.Format("<i class='fa clip-key-2'></i> | {0}", ViewResourceText("AuthorizationExpired", "Authorization expired"));
                hlVersion.ToolTip = string.Format("{0}", Localization.GetString("Overdue", Localization.GetResourceFile(this, "License.ascx.resx")));
                hlVersion.CssClass = "btn btn-pinterest";
            }
            else if(ae.ModuleEdition == 0)
            {
                //勾选自带灰色标识
                hlVersion.Text = string.Format("<i class='fa clip-key-2'></i> | {0} {1}",
                    EnumHelper.GetEnumTextVal((int)ae.ModuleEdition, typeof(VersionType)),
                    CurrentVersion);
                hlVersion.ToolTip = string.Format("{0} {1}",
                    EnumHelper.GetEnumTextVal((int)ae.ModuleEdition, typeof(VersionType)),
                    CurrentVersion);
                // Edition 0 gets the btn-github class, while other editions keep whatever class
                // the markup assigns. In both cases the text is the edition's enum text followed
                // by the localized "Version" string.
                hlVersion.CssClass = "btn btn-github";
            }
            else
            {
                hlVersion.Text = string.Format("<i class='fa clip-key-2'></i> | {0} {1}",
                    EnumHelper.GetEnumTextVal((int)ae.ModuleEdition, typeof(VersionType)),
                    CurrentVersion);
                hlVersion.ToolTip = string.Format("{0} {1}",
                    EnumHelper.GetEnumTextVal((int)ae.ModuleEdition, typeof(VersionType)),
                    CurrentVersion);
            }

        }
        #endregion


    }
}
