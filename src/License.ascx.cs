/*
 * Shows the module's license state. Every load, postbacks included, fills the page with the
 * machine key and the authorization record from the base class, and renders the edition as HTML
 * into a Literal. Activation calls the base class's remote check and then redirects back to the
 * license view, so the page is rebuilt from the updated record.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using DotNetNuke.Security;
using DotNetNuke.Security.Roles;
using DotNetNuke.Entities.Users;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using NorteNor.Modules.License2;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 注册激活商业版模块
    /// </summary>
    public partial class License : basePortalModule
    {
        DotNetNuke.Entities.Modules.ModuleController mdcontr = new ModuleController();

        #region 事件

        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender"></param> 
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                LoadValidation();
            }
            catch (Exception exc) //Module failed to load
            {
                // Errors go to the DNN module-load handler, so the rest of the page still renders.
                ProcessModuleLoadException(exc);            
            }
        }

        /// <summary>
        /// 返回链接..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void lkbReturn_Click(object sender, EventArgs e)
        {
            // Passing false sends the redirect without ending the response, so no
            // ThreadAbortException is raised.
            Response.Redirect(xUrl(), false);  
        }

        /// <summary>
        /// 远程激活事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void lbActive_Click(object sender, EventArgs e)
        {
            RemoteAuthentication();
            // Page_Load filled the labels before this click handler ran, so the redirect is what
            // shows the result of the activation.
            Response.Redirect(xUrl("License"), false);

        }
        #endregion

        #region 成员

        /// <summary>
        ///  查看刷新 授权
        /// </summary>
        /// <returns></returns>
        private string LoadValidation()
        {
            txtMachineKey.Text = ViewMachineKey();

            AuthorizationEntity authoentity = ViewManagerAuthentication();
            lblBuyTimeShow.Text = authoentity.AuthorizedTime.ToString(); 
            lblExpirationTimeShow.Text = authoentity.ExpirationTime.ToString();
            lblVerificationTimeShow.Text =authoentity.VerificationTime.ToString();

            // ModuleEdition is cast without a range check; any value other than Standard,
            // Professional or Enterprise is shown as Trial.
            lblVersionStatusShow.Text = ViewVersionStatus((VersionType)authoentity.ModuleEdition);
            lblReturnMessageShow.Text = authoentity.ReturnMessage;
            return authoentity.ReturnMessage;
        }
        /// <summary>
        /// 查看显示版本状态 ...
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        private string ViewVersionStatus(VersionType version)
        {
            string _VersionStatus = string.Empty;
            // Expiry takes priority over the edition: an expired license shows only the overdue
            // notice, whatever its edition.
            if (IsExpiration)
            {
                _VersionStatus = string.Format("<span class=\"Normal\" style=\"color:red\"> It is overdue for this module!</span>");
            }
            else if (version == VersionType.Standard) 
            { 
                // Raw HTML is fine here because lblVersionStatusShow is a Literal; icon paths are
                // relative to ModulePath.
                _VersionStatus = string.Format("<span class=\"SubHead\" style=\"color:green\">Standard </span><img border='0' alt='Standard' src='{0}' ></img>", this.ModulePath + "Resource/Images/cog.gif");
            }
            else if (version == VersionType.Professional)
            {
                _VersionStatus = "<span class=\"SubHead\" style=\"color:#EFAC3E\">Professional </span>" + string.Format("<img border='0' alt='Professional' src='{0}' ></img>", this.ModulePath + "Resource/Images/lightning.gif");
            }
            else if (version == VersionType.Enterprise)
            {
                _VersionStatus = string.Format("<span class=\"SubHead\" style=\"color:blue\">Enterprise <img border='0' alt='Enterprise' src='{0}' ></img></span>",this.ModulePath + "Resource/Images/building.gif");
            }
            else
            {
                _VersionStatus = string.Format("<span class=\"Normal\" style=\"color:red\">Trial</span>");
            }
            // A warning is added for unexpired licenses, Trial included: with ExpirationDays of 7
            // it appends a line saying the edition, named by EnumHelper, will expire in 7 days.
            if (!IsExpiration && ExpirationDays <= 10)
            { 
                string s = EnumHelper.GetEnumTextVal((int)version,typeof(VersionType));
                _VersionStatus = _VersionStatus + string.Format(" <br />  <span class=\"Normal\" style=\"color:red\">Your {0} will expire in {1} days.</span>", s, this.ExpirationDays);
            }
            return _VersionStatus; 
        }

        #endregion

    }
}
