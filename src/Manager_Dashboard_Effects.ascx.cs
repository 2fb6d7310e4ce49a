/*
 * Lists the effect folders under the module's Effects directory in a grid and lets an
 * administrator apply one. BindDataToPage fills the grid on the first request, and
 * gvEffectList_RowDataBound marks the row whose name equals the stored effect name as the applied
 * one. btnApply_Click stores the chosen effect name and the first theme folder found under it as
 * module settings. It then redirects to the list so the grid rebinds with the new state.
 */
using System;
using System.Web.UI;
using System.IO;
using System.Web.UI.WebControls;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Localization;
using DotNetNuke.Services.Exceptions;
using System.Web.UI.HtmlControls;

namespace NorteNor.Modules.PhotoAlbums
{
    public class Manager_Dashboard_Effects : basePortalModule
    {
        protected System.Web.UI.WebControls.GridView gvEffectList;
        protected System.Web.UI.HtmlControls.HtmlGenericControl full_version_title;
        #region "private method"
        private MessageTips mTips = new MessageTips();
        #endregion

        #region "Private Methods"
        private void BindDataToPage()
        {
            // Creating a missing Effects folder keeps GetDirectories from failing on a fresh
            // install; the grid is then simply bound to an empty list.
            string PhysicalPluginPath = string.Format("{0}Effects/", Server.MapPath(base.ModulePath));
            DirectoryInfo Plugin = new DirectoryInfo(PhysicalPluginPath);
            if (!Plugin.Exists)
                Plugin.Create();

            DirectoryInfo[] dirs = Plugin.GetDirectories();

            // The dashboard module name contains the shorter module name, so this check has to
            // come first or the dashboard would fall into the filtered branch.
            if (base.BaseModuleName.IndexOf("NORTENOR.PhotoAlbums.DashBoard", StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                gvEffectList.DataSource = ConvertTo.GetXmlDB(dirs);
            }
            else if (base.BaseModuleName.IndexOf("NORTENOR.PhotoAlbums", StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                // Outside the dashboard, only entries whose DisplayEffect flag is set are offered.
                gvEffectList.DataSource = ConvertTo.GetXmlDB(dirs).FindAll(r1 => r1.DisplayEffect);
            }
            else
            {
                // Any other module name gets the filtered list passed through Common.Split with 1
                // and 1, and the extra title is revealed.
                gvEffectList.DataSource = Common.Split<XmlDBEntity>(ConvertTo.GetXmlDB(dirs).FindAll(r1 => r1.DisplayEffect), 1, 1);
                full_version_title.Visible = true;

            }

            gvEffectList.DataBind();
        }
        #endregion

        #region "Events"

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Binding only on the first request keeps the grid's view state intact for the
                // Apply postback.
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
                XmlDBEntity effect = e.Row.DataItem as XmlDBEntity;
                Image imgPicture = e.Row.FindControl("imgPicture") as Image;
                imgPicture.Attributes.Add("onError", string.Format("this.src='{0}Resource/images/no_image.png'", ModulePath));
                // A thumbnail holding an absolute http or https address is used as is; otherwise it is
                // resolved inside the effect's folder. For example, Name "Slider" and Thumbnails
                // "thumb.png" give ModulePath + "Effects/Slider/thumb.png", and onError swaps in
                // no_image.png if it fails to load.
                if (effect.Thumbnails.IndexOf("http://", StringComparison.CurrentCultureIgnoreCase) >= 0 || effect.Thumbnails.IndexOf("https://", StringComparison.CurrentCultureIgnoreCase) >= 0)
                    imgPicture.ImageUrl = effect.Thumbnails;
                else
                    imgPicture.ImageUrl = string.Format("{0}Effects/{1}/{2}", ModulePath, effect.Name, effect.Thumbnails);

                Label labName = e.Row.FindControl("labName") as Label;
                Label labDescription = e.Row.FindControl("labDescription") as Label;
                Label labVersion = e.Row.FindControl("labVersion") as Label;
                labName.Text = effect.Name;
                labDescription.Text = effect.Description;
                labVersion.Text = effect.Version;

                if (!string.IsNullOrEmpty(effect.DemoUrl))
                {
                    Literal LiDemoUrl = e.Row.FindControl("LiDemoUrl") as Literal;
                    LiDemoUrl.Text = string.Format("<a href=\"{0}\" target=\"_blank\" class=\"btn btn-default btn-sm\"><i class=\"fa clip-link\"></i> {1}</a>", effect.DemoUrl, ViewResourceText("labDemoUrl", "Demo Url"));
                }
                LinkButton btnApply = e.Row.FindControl("btnApply") as LinkButton;
                HyperLink hlThemeName = e.Row.FindControl("hlThemeName") as HyperLink;
                btnApply.CommandArgument = effect.Name;
                // The row for the currently applied effect gets a disabled stop button and a link
                // to its theme options. Every other row gets an enabled play button and no theme
                // link.
                if (!string.IsNullOrEmpty(Settings_EffectName) && Settings_EffectName == effect.Name)
                {
                    btnApply.Text = string.Format("<i class=\"fa fa-stop\"></i> {1}", ModulePath, DotNetNuke.Services.Localization.Localization.GetString("btnApply_Stop", base.LocalResourceFile));
                    btnApply.Enabled = false;
                    btnApply.CssClass = "btn btn-danger";

                    hlThemeName.Text = string.Format("<i class=\"fa clip-cogs\"></i> {0}", Settings_EffectThemeName);
                    hlThemeName.NavigateUrl = xUrl("Effect_Options");
                }
                else
                {
                    btnApply.Text = string.Format("<i class=\"fa fa-play-circle-o\"></i> {1}", ModulePath, DotNetNuke.Services.Localization.Localization.GetString("btnApply_Play", base.LocalResourceFile));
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
                string PhysicalPluginPath = string.Format("{0}Effects/{1}/Themes/", Server.MapPath(ModulePath), btnApply.CommandArgument);
                DirectoryInfo Plugin = new DirectoryInfo(PhysicalPluginPath);
                if (!Plugin.Exists)
                    Plugin.Create();

                DirectoryInfo[] dirs = Plugin.GetDirectories();
                // When the effect has no theme folders, the stored theme name is cleared, as it
                // belongs to the previous effect.
                if (dirs != null && dirs.Length > 0)
                {
                    UpdateModuleSetting("PhotoAlbums_EffectThemeName", dirs[0].Name);
                }
                else
                {
                    UpdateModuleSetting("PhotoAlbums_EffectThemeName", "");
                }
                UpdateModuleSetting("PhotoAlbums_EffectName", btnApply.CommandArgument);

                mTips.LoadMessage("SaveEffectSuccess", EnumTips.Success, this, btnApply.CommandArgument);
                // Passing false lets the request finish normally instead of aborting the thread,
                // so the redirect itself does not land in the catch below.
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
