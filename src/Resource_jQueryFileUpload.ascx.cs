/*
 * On first request only, runs the base class's author check and sends visitors with no referrer,
 * or whose referrer is the page's own address, back to the tab. Otherwise it loads the
 * Resource_DropzoneUpload.ascx uploader into the placeholder.
 */
using System; 
using System.Web.UI;
using System.Web.UI.WebControls;

using DotNetNuke.Entities.Modules;
using DotNetNuke.Common;
using System.Web.UI.HtmlControls; 

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// jQuery 文件上传
    /// </summary>
    public partial class Resource_jQueryFileUpload : BasePage
    { 

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                VerificationAuthor();
                if (Request.UrlReferrer == null || string.IsNullOrEmpty(Request.UrlReferrer.ToString()) || Request.UrlReferrer.ToString() == string.Format("http://{0}{1}", WebHelper.GetScriptName, WebHelper.GetScriptUrl))
                {
                    // Without false, the redirect ends the response, so rejected requests never
                    // load the uploader.
                    Response.Redirect(DotNetNuke.Common.Globals.NavigateURL(this.TabId));
                }
                LoadModule("Resource_DropzoneUpload.ascx", ref phDropzoneUpload);
            }
        }

        #endregion
    }
}
