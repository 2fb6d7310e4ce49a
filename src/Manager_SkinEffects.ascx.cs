/*
 * Lists the skin effects found as subfolders of the module's SkinEffects directory and lets the
 * user activate one. Each folder becomes an XmlDBEntity through ConvertTo.GetXmlDB, and the module
 * name decides whether all entries, only displayable entries, or a Common.Split subset of them are
 * bound. RowDataBound builds a thumbnail, texts and an Apply button for each row, and marks the
 * row matching the stored effect name as active. Applying an effect stores its name plus the name
 * of its first theme folder, and these settings drive which row shows as active on the next load.
 */
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using NorteNor.Modules.License2;
using NorteNor.Modules.License2.Business;
using DotNetNuke.Entities.Modules;
namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Manager_SkinEffects 的摘要说明
    /// </summary>
    public partial class Manager_SkinEffects : basePortalModule
    {
        MessageTips mTips = new MessageTips();

        #region Methods and functions

        /// <summary>
        /// 显示数据项
        /// </summary>
        private void BindDataToPage()
        {
            // The SkinEffects folder is created when missing, so GetDirectories runs on an
            // existing, possibly empty, folder.
            string path = string.Format("{0}SkinEffects", Server.MapPath(ModulePath));

            DirectoryInfo extendDir = new DirectoryInfo(path);
            if (!extendDir.Exists) extendDir.Create();

            DirectoryInfo[] dirs = extendDir.GetDirectories();

            // The DashBoard test must come first, because any name that contains it also contains
            // "NORTENOR.PhotoAlbums" and would otherwise take the second branch.
            if(BaseModuleName.IndexOf("NORTENOR.PhotoAlbums.DashBoard", StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                gvEffectList.DataSource = ConvertTo.GetXmlDB(dirs);
            }
            else if(BaseModuleName.IndexOf("NORTENOR.PhotoAlbums", StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                gvEffectList.DataSource = ConvertTo.GetXmlDB(dirs).FindAll(r1 => r1.DisplayEffect);
            }
            else
            {
                // Any other module name binds a Common.Split subset of the displayable effects and
                // makes the full_version_title element visible.
                gvEffectList.DataSource = Common.Split(ConvertTo.GetXmlDB(dirs).FindAll(r1 => r1.DisplayEffect), 1, 1);
                full_version_title.Visible = true;
            }
            gvEffectList.DataBind();
        }
        #endregion

        #region Property
        #endregion

        #region Members and events

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    BindDataToPage();
                }
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        protected void gvEffectList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                XmlDBEntity dr = e.Row.DataItem as XmlDBEntity;

                Image imgPicture = e.Row.FindControl("imgPicture") as Image;
                // If the thumbnail fails to load in the browser, the image switches to the
                // module's no_image.png.
                imgPicture.Attributes.Add("onError", string.Format("this.src='{0}Resource/images/no_image.png'", ModulePath));
                if(dr.Thumbnails.IndexOf("http://", StringComparison.CurrentCultureIgnoreCase) >= 0 || dr.Thumbnails.IndexOf("https://", StringComparison.CurrentCultureIgnoreCase) >= 0)
                    imgPicture.ImageUrl = dr.Thumbnails;
                else
                    imgPicture.ImageUrl = string.Format("{0}SkinEffects/{1}/{2}", ModulePath,dr.Name,dr.Thumbnails);
                Label labName = e.Row.FindControl("labName") as Label;
                Label labDescription = e.Row.FindControl("labDescription") as Label;
                Label labVersion = e.Row.FindControl("labVersion") as Label;

                labName.Text = dr.Name;
                labDescription.Text = dr.Description;
                labVersion.Text = dr.Version;

                // The demo link is rendered only when the entry has a DemoUrl; otherwise the
                // literal keeps its markup text.
                if (!string.IsNullOrEmpty(dr.DemoUrl))
                {
                    Literal LiDemoUrl = e.Row.FindControl("LiDemoUrl") as Literal;
                    LiDemoUrl.Text = string.Format("<a href=\"{0}\" target=\"_blank\" class=\"btn btn-default btn-sm\"><i class=\"fa clip-link\"></i> {1}</a>"
                                                    , dr.DemoUrl
                                                    , ViewResourceText("labDemoUrl", "Demo Url"));
                }

                LinkButton btnApply = e.Row.FindControl("btnApply") as LinkButton;
                HyperLink hlThemeName = e.Row.FindControl("hlThemeName") as HyperLink;
                // btnApply_Click reads the effect name back from CommandArgument.
                btnApply.CommandArgument = dr.Name;

                //激活状态
                if (!string.IsNullOrEmpty(Settings_SkinEffectName) && Settings_SkinEffectName == dr.Name)
                {
                    btnApply.Text = string.Format("<i class=\"fa fa-stop\"></i> {1}"
                                                                , ModulePath
                                                                , DotNetNuke.Services.Localization.Localization.GetString("btnApply_Stop",LocalResourceFile));
                    btnApply.Enabled = false;
                    btnApply.CssClass = "btn btn-danger";

                    hlThemeName.Text = string.Format("<i class=\"fa clip-cogs\"></i> {0}", Settings_SkinEffectThemeName);
                    hlThemeName.NavigateUrl = xUrl("Effect_Options");
                }
                else
                {
                    // Inactive effects get an enabled play button, and their theme link is hidden.
                    btnApply.Text = string.Format("<i class=\"fa fa-play-circle-o\"></i> {1}"
                                                                , ModulePath
                                                                , DotNetNuke.Services.Localization.Localization.GetString("btnApply_Play", LocalResourceFile));
                    btnApply.CssClass = "btn btn-success";

                    hlThemeName.Visible = false;
                }
            }
        }

        protected void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                LinkButton btnApply = (LinkButton)sender;
                // The Themes folder of the chosen effect is created when missing, so an effect
                // without themes stores an empty theme name.
                string themes = string.Format("{0}SkinEffects/{1}/Themes/", Server.MapPath(ModulePath), btnApply.CommandArgument);

                DirectoryInfo extendDir = new DirectoryInfo(themes);
                if (!extendDir.Exists) extendDir.Create();

                DirectoryInfo[] dirs = extendDir.GetDirectories();
                if (dirs != null && dirs.Length > 0)
                {
                    // The first entry GetDirectories returns becomes the stored theme name.
                    UpdateModuleSetting("PhotoAlbums_SkinEffectThemeName", dirs[0].Name);
                }
                else
                {
                    UpdateModuleSetting("PhotoAlbums_SkinEffectThemeName", "");
                }

                // The effect name is saved after the theme name, and the redirect to the effect
                // list then shows this row as active.
                UpdateModuleSetting("PhotoAlbums_SkinEffectName", btnApply.CommandArgument);
                mTips.LoadMessage("SaveEffectSuccess", EnumTips.Success, this, btnApply.CommandArgument);
                Response.Redirect(xUrl("Effect_List"), false);
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }
        #endregion

    }
}
