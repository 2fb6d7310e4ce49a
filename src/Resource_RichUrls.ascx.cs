/*
 * Edits an option of the type Urls: a text box for the link; on a postback the value entered is put
 * into HttpContext.Items under ControlHelper.GetRichUrlsName, where ControlHelper reads it.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorteNor.Modules.PhotoAlbums
{
    public class Resource_RichUrls : basePortalModule
    {
        protected TextBox txtUrl;

        /// <summary>
        /// The option edited
        /// </summary>
        public SettingEntity FieldItem { get; set; }

        /// <summary>
        /// The control itself, whose folder holds its resources
        /// </summary>
        public Control Control
        {
            get { return this; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
                txtUrl.Text = FieldItem.DefaultValue.Replace("Url://", "");
            else
                HttpContext.Items[ControlHelper.GetRichUrlsName(FieldItem)] = txtUrl.Text.Trim();
        }
    }
}
