/*
 * Lists every subfolder of the module's Skins directory in a grid and lets the editor make one of
 * them the active skin. BindDataToPage binds the folders on the first request.
 * gvSkinList_RowDataBound reads each folder's SkinDB.xml to fill in the picture, name,
 * description, version, demo link and apply button. btnApply_Click stores the chosen skin name
 * together with its first theme folder as module settings and reloads the view. The row whose skin
 * Name equals Settings_SkinName shows a disabled stop button and a link to its theme options
 * instead of an apply button.
 */
namespace NorteNor.Modules.PhotoAlbums
{
    #region Using

    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    using DotNetNuke;
    using DotNetNuke.Services;
    using DotNetNuke.Services.Exceptions;

    using DotNetNuke.Common;

    using DotNetNuke.Entities.Portals;
    using DotNetNuke.Services.FileSystem;

    #endregion

    public partial class Manager_Skins : basePortalModule
    {
        private MessageTips mTips = new MessageTips();

        #region "Methods"

        /// <summary>
        /// 加载字段信息
        /// </summary>
        private void BindDataToPage()
        {
            
            string filePath = string.Format("{0}Skins/", Server.MapPath(ModulePath));
            System.IO.DirectoryInfo skinFolder = new System.IO.DirectoryInfo(filePath);
            // Creating the Skins folder when it is absent lets an empty grid render instead of
            // GetDirectories throwing.
            if (!skinFolder.Exists)
                skinFolder.Create();

            System.IO.DirectoryInfo[] skins = skinFolder.GetDirectories();
            gvSkinList.DataSource = skins;
            gvSkinList.DataBind();
            
        }

        #endregion

        #region "Events"
        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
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

        /// <summary>
        /// GridView行绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvSkinList_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //项信息
                System.IO.DirectoryInfo row = (System.IO.DirectoryInfo)e.Row.DataItem;
                if (!row.Exists)
                    row.Create();

                //文件信息
                string skinFile = string.Format(@"{0}\SkinDB.xml", row.FullName);
                // A folder without SkinDB.xml leaves its row with the template's unfilled
                // controls.
                if (!System.IO.File.Exists(skinFile))
                    return;

                //初始化数据操作
                XmlFormat xml = new XmlFormat(skinFile);
                XmlDBEntity modelItem = xml.ToItem<XmlDBEntity>();

                //容器控件
                Image imgPicture = (Image)e.Row.FindControl("imgPicture");
                Label labName = (Label)e.Row.FindControl("labName");
                Label labDescription = (Label)e.Row.FindControl("labDescription");
                Label labVersion = (Label)e.Row.FindControl("labVersion");

                imgPicture.Attributes.Add("onError", string.Format("this.src='{0}Resource/images/no_image.png'", ModulePath));
                //图片路径
                if (modelItem.Thumbnails.IndexOf("http://", StringComparison.CurrentCultureIgnoreCase) >= 0 || modelItem.Thumbnails.IndexOf("https://", StringComparison.CurrentCultureIgnoreCase) >= 0)
                    imgPicture.ImageUrl = modelItem.Thumbnails;
                else
                    imgPicture.ImageUrl = string.Format("{0}Skins/{1}/{2}", ModulePath, row.Name, modelItem.Thumbnails);

                //绑定内容
                labName.Text = modelItem.Name;
                labDescription.Text = modelItem.Description;
                labVersion.Text = modelItem.Version;

                //显示演示地址
                if (!string.IsNullOrEmpty(modelItem.DemoUrl))
                {
                    Literal LiDemoUrl = (Literal)e.Row.FindControl("LiDemoUrl");
                    LiDemoUrl.Text = string.Format("<a href=\"{0}\" target=\"_blank\" class=\"btn btn-default btn-sm\"><i class=\"fa clip-link\"></i> {1}</a>", modelItem.DemoUrl, ViewResourceText("labDemoUrl", "Demo Url"));
                }

                //应用控件
                LinkButton btnApply = (LinkButton)e.Row.FindControl("btnApply");
                HyperLink hlThemeName = (HyperLink)e.Row.FindControl("hlThemeName");

                //应用参数
                btnApply.CommandArgument = modelItem.Name;
                // Only the row whose Name equals the active skin gets the disabled red stop button
                // and the theme link.
                if (!string.IsNullOrEmpty(Settings_SkinName) && Settings_SkinName == modelItem.Name)
                {
                    btnApply.Text = string.Format("<i class=\"fa fa-stop\"></i> {1}", ModulePath, DotNetNuke.Services.Localization.Localization.GetString("btnApply_Stop", this.LocalResourceFile));
                    btnApply.Enabled = false;
                    btnApply.CssClass = "btn btn-danger";
                    
                    // The link shows the active theme name and leads to Skin_Options, where the
                    // theme and settings are edited.
                    hlThemeName.Text = string.Format("<i class=\"fa clip-cogs\"></i> {0}", Settings_SkinThemeName);
                    hlThemeName.NavigateUrl = xUrl("Skin_Options");
                }
                else
                {
                    btnApply.Text = string.Format("<i class=\"fa fa-play-circle-o\"></i> {1}", ModulePath, DotNetNuke.Services.Localization.Localization.GetString("btnApply_Play", this.LocalResourceFile));
                    btnApply.CssClass = "btn btn-success";

                    // Inactive skins show no theme link.
                    hlThemeName.Visible = false;
                }
            }
        }

        /// <summary>
        /// 应用于文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnApply_Click(Object sender, EventArgs e)
        {
            try
            {
                //获取传值
                LinkButton btnApply = (LinkButton)sender;

                //皮肤主题路径
                string filePath = string.Format("{0}Skins/{1}/Themes/", Server.MapPath(ModulePath), btnApply.CommandArgument);
                // CommandArgument holds the Name from SkinDB.xml, so this path finds the skin's
                // themes only when its folder carries that same name.
                System.IO.DirectoryInfo themeFolder = new System.IO.DirectoryInfo(filePath);
                // Creating Themes when it is missing lets a skin without themes fall through to
                // the empty-name branch.
                if (!themeFolder.Exists)
                    themeFolder.Create();

                System.IO.DirectoryInfo[] themes = themeFolder.GetDirectories();
                if (themes != null && themes.Length > 0)
                {
                    // The new skin starts on whichever theme folder GetDirectories returns first;
                    // with none, the theme name is cleared so the previous skin's theme does not
                    // stay selected.
                    UpdateModuleSetting("PhotoAlbums_SkinThemeName", themes[0].Name);
                }
                else
                {
                    UpdateModuleSetting("PhotoAlbums_SkinThemeName", "");
                }

                // The skin name is stored after the theme name; both keys are fixed strings, not
                // built with SettingsFormat.
                UpdateModuleSetting("PhotoAlbums_SkinName", btnApply.CommandArgument);

                mTips.LoadMessage("SaveSkinSuccess", EnumTips.Success, this, btnApply.CommandArgument);
                Response.Redirect(xUrl("Skin_Skin"), false);
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }
        #endregion
    }
}
