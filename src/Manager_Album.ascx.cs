/*
 * Drives the admin page that creates and edits a single photo album: it fills the form from the
 * stored album on first load and writes the form back on publish, draft save or delete. The album
 * comes from the query-string ID through the lazy AlbumItem property, and its Options text is
 * turned into per-album setting values by ItemSettings. Those values pre-fill controls that two
 * nested repeaters build from Setting_ItemSettingDB; SetItemSettings later reads the posted
 * controls back into Options. Saving then updates or inserts the row and hands category links and
 * tags to pool threads.
 */
namespace NorteNor.Modules.PhotoAlbums
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Collections.Generic;

	// import for dnn 5
	using System.Data;
	using DotNetNuke;
	using DotNetNuke.Common;
	using DotNetNuke.Entities.Users;
	using DotNetNuke.Entities.Modules;
	using DotNetNuke.Entities.Portals;
	using DotNetNuke.Services.Exceptions;
	
	using System.Xml.XPath;
	using System.Web;
	using System.Globalization;
	using System.Text;
	using System.Text.RegularExpressions;

	public partial class Manager_Album : basePortalModule
	{

        /// <summary>
        /// Read once per control instance from the query string "ID"; 0, or a missing or unparsable
        /// value, means a new album. Every other member branches on AlbumID &gt; 0 to tell editing
        /// from creating.
        /// </summary>
        public int AlbumID = WebHelper.GetIntParam(HttpContext.Current.Request, "ID", 0);

        /// <summary>
        /// 相册文章
        /// </summary>
        private NorteNor_PhotoAlbums_Album _AlbumItem = new NorteNor_PhotoAlbums_Album();
        /// <summary>
        /// Loaded on demand: while the cached album is null or has ID 0, each read either loads the
        /// row for AlbumID or makes a fresh instance. For a new album every read therefore returns
        /// a new object, so callers keep the returned reference, as SaveDataItem does. A failed
        /// load can make this return null.
        /// </summary>
        public NorteNor_PhotoAlbums_Album AlbumItem
        {
            get
            {
                if (_AlbumItem == null || !(_AlbumItem.ID > 0))
                {
                    if (AlbumID > 0)
                        _AlbumItem = NorteNor_PhotoAlbums_Album.FindByKeyForEdit(AlbumID);
                    else
                        _AlbumItem = new NorteNor_PhotoAlbums_Album();
                }
                return _AlbumItem;
            }
        }

        private List<KeyValueEntity> _ItemSettings = null;
        /// <summary>
        /// Parses the album's Options text into key/value pairs matched to settings by name.
        /// Unparsable Options, a new album or empty Options give an empty list. An empty result is
        /// not cached, so the next read tries the parse again.
        /// </summary>
        public List<KeyValueEntity> ItemSettings
        {
            get
            {
                if (_ItemSettings == null || !(_ItemSettings.Count > 0))
                {
                    if (AlbumItem !=null && AlbumItem.ID > 0 && !string.IsNullOrEmpty(AlbumItem.Options))
                    {
                        try
                        {
                            _ItemSettings = ConvertTo.Deserialize<List<KeyValueEntity>>(AlbumItem.Options);
                        }
                        catch
                        {
                            _ItemSettings = new List<KeyValueEntity>();
                        }
                    }
                    else
                        _ItemSettings = new List<KeyValueEntity>();
                }
                return _ItemSettings;
            }
        }


        /// <summary>
        /// 文章图片上传地址
        /// </summary>
        /// <returns></returns>
        public string PostPhotoResource(string _Token)
        {
            // The URL ends with an empty PhotoID parameter, so a photo ID appended to the returned
            // string becomes that parameter's value.
            return string.Format("{0}Resource_Service.aspx?ModuleId={1}&PortalId={2}&TabId={3}&Token={4}&AlbumID={5}&PhotoID=", ModulePath, ModuleId, PortalId, TabId, _Token, AlbumID);
        }


        private MessageTips mTips = new MessageTips();

		/// <summary>
		/// 装载该模块.
		/// </summary>
		protected void Page_Load(System.Object sender, System.EventArgs e)
		{
			try
			{
                // Form fields are filled only on the first request; on postback the posted values
                // must survive so the click handlers can read them.
                if (!IsPostBack)
                {
                    //初始化页面数据
                    BindPageItem();
                    //初始化配置
                    BindDataItem();
                }
                //初始化扩展属性
                BindGroupsToPage();
			}
			catch (Exception exc)
			{
				this.ProcessModuleLoadException(exc);
			}
		}

        /// <summary>
        /// 提交保存
        /// </summary>
        protected void cmdPublish_Click(object sender, System.EventArgs e)
        {
            try
            {
                NorteNor_PhotoAlbums_Album Album = new NorteNor_PhotoAlbums_Album();
                // -1 tells SaveDataItem to take the status from whichever status dropdown is
                // visible instead of forcing one.
                bool Result = SaveDataItem(-1,out Album);
                if (Result)
                {
                    mTips.LoadMessage("SaveAlbumSuccess", EnumTips.Success, this, Album.Title);
                    // Passing false lets the page finish its life cycle instead of ending the
                    // response.
                    Response.Redirect(xUrl("ID", Album.ID.ToString(), "Album"), false);
                }
                else
                {
                    mTips.IsPostBack = false;
                    mTips.LoadMessage("SaveAlbumError", EnumTips.Success, this, Album.Title);
                }
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        protected void cmdCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                Response.Redirect(xUrl("AlbumList"), false);
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        /// <summary>
        /// 保存草稿
        /// </summary>
        protected void cmdSaveDraft_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Forces the Draft status, so neither status dropdown nor the review setting is
                // consulted.
                int AlbumStatus = (int)EnumAlbumStatus.Draft;
                NorteNor_PhotoAlbums_Album Album = new NorteNor_PhotoAlbums_Album();
                bool Result = SaveDataItem(AlbumStatus,out Album);
                if (Result)
                {
                    mTips.LoadMessage("SaveAlbumSuccess", EnumTips.Success, this, Album.Title);
                    Response.Redirect(xUrl("ID", Album.ID.ToString(), "Album"), false);
                }
                else
                {
                    mTips.IsPostBack = false;
                    mTips.LoadMessage("SaveAlbumError", EnumTips.Success, this, Album.Title);
                }
    
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }
        
        /// <summary>
        /// 删除
        /// </summary>
        protected void cmdDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                NorteNor_PhotoAlbums_Album Album = NorteNor_PhotoAlbums_Album.FindByKeyForEdit(AlbumID);

                // Deletion is soft: the row is kept and only its status moves to RecycleBin, and
                // it is saved only if the user may manage the album.
                Album.Status = (int)EnumAlbumStatus.RecycleBin;
                if (Album != null && Album.ID > 0 && CanManageAlbum(Album) && Album.Update() > 0)
                {
                    mTips.LoadMessage("DeleteAlbumSuccess", EnumTips.Success, this, Album.Title);
                    Response.Redirect(xUrl("AlbumList"), false);
                }
                else
                {
                    mTips.IsPostBack = false;
                    mTips.LoadMessage("DeleteAlbumError", EnumTips.Success, this, Album.Title);
                }
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        /// <summary>
        /// 绑定配置
        /// </summary>
        protected void RepeaterOptions_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows carry no setting, so only data rows build a
            // control.
            if (e.Item.ItemType == ListItemType.Item
                || e.Item.ItemType == ListItemType.AlternatingItem)
            {

                SettingEntity ThemeSetting = e.Item.DataItem as SettingEntity;
                // Pre-fills the control with the album's saved value for this setting, matched by
                // setting Name; without a saved value the setting's own default stays.
                KeyValueEntity keyValue = ItemSettings.Find(r1 => r1.Key == ThemeSetting.Name);
                if (keyValue !=null && !string.IsNullOrEmpty(keyValue.Key))
                {
                    ThemeSetting.DefaultValue = keyValue.Value.ToString();
                }

                PlaceHolder ThemePH = e.Item.FindControl("ThemePH") as PlaceHolder;
                ControlHelper control = new ControlHelper(this);
                // The control is created at bind time, which is why BindGroupsToPage rebinds on
                // every request.
                ThemePH.Controls.Add(control.ViewControl(ThemeSetting));

                Literal liTitle = e.Item.FindControl("liTitle") as Literal;
                // The label's for attribute points at the generated control's ID, and the Alias is
                // shown when set, otherwise the setting Name.
                liTitle.Text = string.Format("<label class=\"col-sm-3 control-label\" for=\"{1}\">{0}:</label>", !string.IsNullOrEmpty(ThemeSetting.Alias) ? ThemeSetting.Alias : ThemeSetting.Name,control.ViewControlID(ThemeSetting));


                Literal liHelp = e.Item.FindControl("liHelp") as Literal;
                liHelp.Text = ThemeSetting.Description.Trim();
            }
        }

        protected void RepeaterGroup_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item
                || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Repeater RepeaterOptions = e.Item.FindControl("RepeaterOptions") as Repeater;
                KeyValueEntity ItemSetting = e.Item.DataItem as KeyValueEntity;

                int OptionCount = 0;
                // Binds the inner repeater with the settings of this group only; a group whose
                // filter finds nothing is hidden entirely.
                BindOptionsToPage(RepeaterOptions, ItemSetting.Key, out OptionCount);
                if (OptionCount == 0)
                {
                    e.Item.Visible = false;
                }
            }

        }

        /// <summary>
        /// 初始化页面数据
        /// </summary>
        private void BindPageItem()
        {
            // Features that need a stored album ID (delete, preview, adding photos) are offered
            // only when editing.
            if (AlbumID > 0)
            {
                cmdDelete.Attributes.Add("onClick", "javascript:return confirm('" + DotNetNuke.Services.Localization.Localization.GetString("DeleteItem") + "');");
                cmdDelete.Visible = true;
                hlPreview.NavigateUrl = CommonFriendlyUrls.ArticleFriendlyUrl(AlbumItem,this);
                hlPreview.Visible = true;
                hlAddAlbums.Attributes.Add("data-href",string.Format("{0}Resource_GalleryImage.aspx?PortalId={1}&TabId={2}&ModuleId={3}&language={4}&AlbumID={5}", ModulePath, PortalId, TabId, ModuleId, language, AlbumID));
            }
            else
            {
                hlAddAlbums.Visible = false;
                // A new album has no ID to attach photos to, so the photo picker link is replaced
                // by a localized hint with an English fallback.
                lblAddAlbums_Messages.Text = ViewResourceText("lblAddAlbums_Messages.Text", "<div class=\"alert alert-info\">Please save the album first and then add photos.</div>");
            }

            
            hlAddCategory.NavigateUrl = xUrl("Categories");
            hlAddCategory.Attributes.Add("onclick", string.Format("return confirm('{0}');", DotNetNuke.Services.Localization.Localization.GetString("hlAddCategory.Confirm", LocalResourceFile)));
            // These data-href values carry the page, module and language context; the cover and
            // media links use the same page, and only the media link adds Insert=true.
            hlAdditionalPicture.Attributes.Add("data-href",string.Format("{0}Resource_AlbumCover.aspx?PortalId={1}&TabId={2}&ModuleId={3}&language={4}", ModulePath, PortalId, TabId, ModuleId, language));
            hlAddMedia.Attributes.Add("data-href",string.Format("{0}Resource_AlbumCover.aspx?PortalId={1}&TabId={2}&ModuleId={3}&language={4}&Insert=true", ModulePath, PortalId, TabId, ModuleId, language));
            hlAlbumAuthor.Attributes.Add("data-href",string.Format("{0}Resource_AlbumAuthors.aspx?PortalId={1}&TabId={2}&ModuleId={3}&language={4}", ModulePath, PortalId, TabId, ModuleId, language));


            WebHelper.BindList(ddlAlbumStatus, typeof(EnumAlbumStatus));
            WebHelper.BindList(ddlStatusByUser, typeof(EnumAlbumStatusByUser));
            // Exactly one of the two status dropdowns stays visible: admins get the full status
            // list, and other users get the reduced one without the category and author controls.
            // BindDataItem and SaveDataItem branch on which dropdown is visible.
            if (!IsAdministrator && !IsAdmin)
            {
                hlAddCategory.Visible = false;
                ddlAlbumStatus.Visible = false;
                divAlbumAuthor.Visible = false;
            }
            else
            {
                ddlStatusByUser.Visible = false;
            }
        }

        /// <summary>
        /// 初始化配置
        /// </summary>
        private void BindDataItem()
        {
            NorteNor_PhotoAlbums_Album Album = AlbumItem;
            // A requested ID that could not be loaded, or loaded as a different ID, sends the user
            // back to the list.
            if (AlbumID > 0 && (Album == null || AlbumID != Album.ID))
            {
                mTips.LoadMessage("LoadingAlbumError", EnumTips.Error, this, "");
                Response.Redirect(xUrl("AlbumList"), false);
            }

            if (Album == null)
                Album = new NorteNor_PhotoAlbums_Album();

            // Non-admins may open only albums they created.
            if (Album != null && Album.ID > 0 && !IsAdministrator && !IsAdmin &&  Album.CreateUser != UserId)
            {
                mTips.LoadMessage("NoPermissionAlbumAlert", EnumTips.Warning, this, Album.Title);
                Response.Redirect(xUrl("AlbumList"), false);
                Visible = false; // the redirect goes on rendering the page: show nothing of the album
            }

            

            //分类
            BindTreeCategory(Album);

            txtTitle.Text = Album.Title;
            txtSummary.Text = Album.Summary;
            // Content is stored HTML-encoded by SaveDataItem, so it is decoded here for editing;
            // the two steps must stay paired.
            txtContentText.Text = Server.HtmlDecode(Album.ContentText);
            txtFriendlyUrl.Text = Album.FriendlyUrl;

            txtSearchTitle.Text = Album.SearchTitle;
            txtSearchKeywords.Text = Album.SearchKeywords;
            txtSearchDescription.Text = Album.SearchDescription;

            hfAdditionalPicture.Value = Album.AdditionalPicture.ToString();

            // A new album has CreateUser 0, so the current user is shown as its author.
            Album.CreateUser = Album.CreateUser == 0 ? UserId : Album.CreateUser;
            UserInfo userInfo= UserController.GetUserById(PortalId, Album.CreateUser);
            hfAlbumAuthor.Value = Album.CreateUser.ToString();
            lbAlbumAuthor.Text = userInfo != null && userInfo.UserID > 0?userInfo.DisplayName:"None";
            imgAlbumAuthor.ImageUrl = ViewUserPic(userInfo);
            

            txtTags.Text = Album.Tags;

            //AlbumStatus
            liAlbumStatus.Text = EnumHelper.GetEnumTextVal(Album.Status, typeof(EnumAlbumStatus));
            if (ddlAlbumStatus.Visible)
            {
                WebHelper.SelectedListByValue(ddlAlbumStatus, Album.Status);
            }else if(ddlStatusByUser.Visible)
            {
                // Users see Draft only for a stored draft and Published in every other case,
                // including a new album.
                WebHelper.SelectedListByValue(ddlStatusByUser, Album.ID > 0 && Album.Status == (int)EnumAlbumStatus.Draft ? (int)EnumAlbumStatusByUser.Draft : (int)EnumAlbumStatusByUser.Published);
            }

            //时间
            if (AlbumID > 0 && Album != null && Album.ID > 0)
            {
                // Uses the same "MM/dd/yyyy hh:mm tt" pattern that SaveDataItem parses; for
                // example 14:05 shows as "02:05 PM".
                liPublishDateTime.Text = Album.PublishTime.ToString("MM/dd/yyyy hh:mm tt", DateTimeFormatInfo.InvariantInfo);
                liDisableDateTime.Text = Album.EndTime.ToString("MM/dd/yyyy hh:mm tt", DateTimeFormatInfo.InvariantInfo);
            }
                

            ///---set default date ------------------------
            txtPublishDate.Text = Album.PublishTime.ToString("MM/dd/yyyy",new CultureInfo("en-US"));
            txtPublishTime.Text = Album.PublishTime.ToString("hh:mm tt", new CultureInfo("en-US"));

            txtDisableDate.Text = Album.EndTime.ToString("MM/dd/yyyy", DateTimeFormatInfo.InvariantInfo);
            txtDisableTime.Text = Album.EndTime.ToString("hh:mm tt", DateTimeFormatInfo.InvariantInfo);

            // With a cover the image is shown and the chooser link hidden; without one the image
            // and the remove link are hidden. A cover ID whose photo no longer exists shows the
            // module's no_image placeholder.
            if (Album.AdditionalPicture > 0)
            {
                NorteNor_PhotoAlbums_Photo photo = NorteNor_PhotoAlbums_Photo.FindByID(Album.AdditionalPicture);
                if (photo != null && photo.ID > 0)
                    imgAdditionalPicture.ImageUrl = GetPhotoPath(photo);
                else
                    imgAdditionalPicture.ImageUrl = string.Format("{0}Resource/images/no_image.png", ModulePath);
                imgAdditionalPicture.Attributes.Add("style", "max-width:300px; max-height:300px;");
                hlAdditionalPicture.Attributes.Add("style", "display:none;");
            }
            else
            {
                imgAdditionalPicture.Attributes.Add("style", "max-width:300px; max-height:300px;display:none;");
                hlRemovePicture.Attributes.Add("style", "display:none;");
            }

        }

        /// <summary>
        /// 保存配置
        /// </summary>
        /// <param name="AlbumStatus">状态：-1 表示状态数据不修改,其他则按照存储状态存储</param>
        /// <returns></returns>
        private bool SaveDataItem(int AlbumStatus, out NorteNor_PhotoAlbums_Album Album)
        {
            bool Result = false;
            // Works on the AlbumItem instance itself, so the out value carries the ID that Insert
            // assigns back to the caller.
            Album = AlbumItem;
            // Existing albums need manage rights; new albums skip this check.
            if (Album.ID > 0 && !CanManageAlbum(Album))
                return false;
            Album.Title = this.txtTitle.Text;
            Album.Summary = this.txtSummary.Text;
            Album.ContentText = Server.HtmlEncode(this.txtContentText.Text);
            Album.FriendlyUrl = this.txtFriendlyUrl.Text;

            Album.SearchTitle = this.txtSearchTitle.Text;
            Album.SearchKeywords = this.txtSearchKeywords.Text;
            Album.SearchDescription = this.txtSearchDescription.Text;

            Album.Tags = txtTags.Text;
            // The hidden field holds the cover photo ID, written by BindDataItem and changed on
            // the client; text that is not a number throws, and the click handler's catch takes
            // the exception.
            Album.AdditionalPicture = Convert.ToInt32(hfAdditionalPicture.Value);            

            #region Status
            if (AlbumStatus == -1)
            {
                if (ddlAlbumStatus.Visible)
                {
                    // The admin dropdown value is stored as the status directly.
                    Album.Status = Convert.ToInt32(ddlAlbumStatus.Items[ddlAlbumStatus.SelectedIndex].Value);
                }
                else if (ddlStatusByUser.Visible)
                {
                    int SelectStatusByUser = Convert.ToInt32(ddlStatusByUser.Items[ddlStatusByUser.SelectedIndex].Value);

                    if (SelectStatusByUser == (int)EnumAlbumStatusByUser.Draft)
                        Album.Status = SelectStatusByUser;
                    else
                    {
                        // When the PhotoAlbums_ArticleCheck setting is missing or empty, review is
                        // assumed on, so a user's publish becomes Pending. Only the value false
                        // publishes directly, and text that is not a boolean throws.
                        bool AlbumCheck = PhotoAlbums_Settings["PhotoAlbums_ArticleCheck"] != null && !string.IsNullOrEmpty(PhotoAlbums_Settings["PhotoAlbums_ArticleCheck"].ToString()) ? Convert.ToBoolean(PhotoAlbums_Settings["PhotoAlbums_ArticleCheck"]) : true;
                        Album.Status = AlbumCheck ? (int)EnumAlbumStatus.Pending : (int)EnumAlbumStatus.Published;
                    }
                }
                
            }
            else
            {
                Album.Status = AlbumStatus;
            }


            #endregion
            // Options are rewritten only when the settings section was built this request;
            // otherwise the existing Options text is kept.
            if (divOptions.Visible)
                Album.Options = this.SetItemSettings();

            Album.LastIP = WebHelper.UserHost;
            Album.LastTime = xUserTime.DateTimeNow;
            Album.LastUser = this.UserId;

            #region PublishTime EndTime

            DateTime _DateTime = xUserTime.DateTimeNow;
            string[] DateTimeFormartStrings = { "G", "g", "f", "F" };
            // Reads the raw posted text by the control's UniqueID; when the field was not posted,
            // the current time formatted in the same pattern is used.
            string InputPublishDate = WebHelper.GetStringParam(Request, txtPublishDate.UniqueID, _DateTime.ToString("MM/dd/yyyy"));
            string InputPublishTime = WebHelper.GetStringParam(Request, txtPublishTime.UniqueID, _DateTime.ToString("hh:mm tt"));

            // The exact pattern has no seconds, so a parsed value always has Second 0 and the
            // current second of the server clock is always added: 10:30 AM with the clock at
            // second 17 becomes 10:30:17. If parsing fails, the album keeps its previous
            // PublishTime.
            if (DateTime.TryParseExact(string.Format("{0} {1}", InputPublishDate, InputPublishTime), "MM/dd/yyyy hh:mm tt", new CultureInfo("en-US"), System.Globalization.DateTimeStyles.AllowWhiteSpaces, out _DateTime))
            {
                if (_DateTime.Second == 0)
                    _DateTime = _DateTime.AddSeconds(DateTime.Now.Second);
                Album.PublishTime = _DateTime;
            }

            // When the end fields were not posted, the default is ten years from now, handled by
            // the same parse and seconds rule as the publish time.
            DateTime _EndDateTime = xUserTime.DateTimeNow.AddYears(10);
            string InputDisableDate = WebHelper.GetStringParam(Request, txtDisableDate.UniqueID, _EndDateTime.ToString("MM/dd/yyyy"));
            string InputDisableTime = WebHelper.GetStringParam(Request, txtDisableTime.UniqueID, _EndDateTime.ToString("hh:mm tt"));

            if (DateTime.TryParseExact(string.Format("{0} {1}", InputDisableDate, InputDisableTime), "MM/dd/yyyy hh:mm tt", new CultureInfo("en-US"), System.Globalization.DateTimeStyles.AllowWhiteSpaces, out _EndDateTime))
            {
                if (_EndDateTime.Second == 0)
                    _EndDateTime = _EndDateTime.AddSeconds(DateTime.Now.Second);
                Album.EndTime = _EndDateTime;
            }
            #endregion

            // Admins may reassign the author through the hidden field, which falls back to
            // themselves; everyone else is always recorded as the author.
            Album.CreateUser = IsAdministrator || IsAdmin ? WebHelper.GetIntParam(Request, hfAlbumAuthor.UniqueID, UserId) : UserId;

            if (Album.ID > 0)
            {
            }
            else
            {
                Album.ModuleId = ModuleId;
                Album.PortalId = PortalId;
                Album.CreateTime = xUserTime.DateTimeNow;
                // A new album is sorted after the module's current highest Sort, two steps above
                // it.
                Album.Sort = NorteNor_PhotoAlbums_Album.FindMaxSort(ModuleId) + 2;
                if (string.IsNullOrEmpty(Album.FriendlyUrl))
                {
                    // A blank friendly URL is generated from the title, for new albums only.
                    Album.FriendlyUrl = Common.CreateFriendlySlugTitle(Album.Title);
                }
            }

          
            int Rows = 0;
            if (Album.ID > 0)
                Rows = Album.Update();
            else
                Rows = Album.Insert();

            if (Rows > 0)
            {
                //保存分类
                string post_category = WebHelper.GetStringParam(Request, string.Format("post$category${0}", ModuleId), "");
                // The checkboxes rendered by CreateCategoryJson all share this field name. The
                // relations are written on a pool thread, so Result and the caller's redirect do
                // not wait for them.
                ManagedThreadPool.QueueUserWorkItem(ThreadUpdateCategorys, new KeyValueEntity(Album.ID.ToString(),post_category));
                
                //保存Tags
                ManagedThreadPool.QueueUserWorkItem(ThreadUpdateTag, Album);
                
                Result = true;
            }
            else
            {
                Result = false;
            }


            return Result;
        }

        /// <summary>
        /// 绑定分类
        /// </summary>
        /// <param name="Album"></param>
        private void BindTreeCategory(NorteNor_PhotoAlbums_Album Album)
        {
            // IDs of the categories already linked to the album; they decide which boxes start
            // checked in both the tree and the checkbox list.
            List<int> SelectList = new List<int>();
            StringBuilder sb = new StringBuilder();
            if (Album != null && Album.ID > 0)
            {
                List<NorteNor_PhotoAlbums_Category_Relationships> _CateRlt = NorteNor_PhotoAlbums_Category_Relationships.FindAllByAlbumID(Album.ID);
                foreach (NorteNor_PhotoAlbums_Category_Relationships rlt in _CateRlt)
                {
                    SelectList.Add(rlt.CategoryID);
                    sb.AppendFormat("{0},", rlt.CategoryID);
                }
            }

            //顶层的10个分类
            QueryParam qParam = new QueryParam();
            int OutRow = 0;
            qParam.Where.Add(new SearchParam("ModuleId", ModuleId, SearchType.Equal));
            List<NorteNor_PhotoAlbums_Categorys> lstCateAll = Entity<NorteNor_PhotoAlbums_Categorys>.FindAll(qParam, out OutRow);
            List<NorteNor_PhotoAlbums_Categorys> lstCate = new List<NorteNor_PhotoAlbums_Categorys>();
            // Only categories already linked to the album go into the checkbox list, and
            // collecting stops once the list holds more than ten.
            foreach (NorteNor_PhotoAlbums_Categorys cate in lstCateAll)
            {
                if (lstCate.Count > 10) break;
                if (SelectList.Contains(cate.ID))
                {
                    lstCate.Add(cate);
                    cblCategory.Items.Add(new ListItem(cate.Name, cate.ID.ToString()));
                }
            }

            StringBuilder strBuilder_Category = new StringBuilder();
            strBuilder_Category.Append("<div id=\"category-all\" class=\"tabs-panel\">");
            // Starts the recursive tree at the root, ParentID 0, and wraps it in the category-all
            // panel.
            string strEssayAlbumHtml = CreateCategoryJson(lstCateAll, 0, SelectList);
            if (!string.IsNullOrEmpty(strEssayAlbumHtml))
            {
                strBuilder_Category.Append(strEssayAlbumHtml);
            }
            strBuilder_Category.Append("</div>");
            liCategory.Text = strBuilder_Category.ToString();





            WebHelper.BindList(cblCategory, lstCate, "Name", "ID");
            // Marks each list item checked when its value is one of the album's category IDs.
            for (int idx = 0; idx < cblCategory.Items.Count; idx++)
            {
                cblCategory.Items[idx].Selected = SelectList.Contains(int.Parse(cblCategory.Items[idx].Value));
            }


        }

        /// <summary>
        /// 生成 TreeDiv
        /// </summary>
        /// <param name="lst">所有数据集</param>
        /// <param name="ParentID">上一ParentID</param>
        /// <returns></returns>
        private string CreateCategoryJson(List<NorteNor_PhotoAlbums_Categorys> lst, int ParentID, List<int> SelectList)
        {
            // The output is nested HTML lists, not JSON. Each level runs its own query for the
            // children of ParentID in descending Sort, so the passed list is only handed down the
            // recursion. A root holding A (with child C) and B runs four queries: for 0, A, C and
            // B.
            QueryParam qParam = new QueryParam();
            qParam.Orderfld = "Sort";
            qParam.OrderType = (int)EnumOrderType.Desc;
            qParam.Where.Add(new SearchParam("ParentID", ParentID, SearchType.Equal));
            qParam.Where.Add(new SearchParam("ModuleId", ModuleId, SearchType.Equal));
            int outRows = 0;
            List<NorteNor_PhotoAlbums_Categorys> List = Entity<NorteNor_PhotoAlbums_Categorys>.FindAll(qParam, out outRows);

            StringBuilder strCateNav = new StringBuilder();

            // Only the root list gets the categorychecklist id; nested levels use the children
            // class.
            if (ParentID == 0)
                strCateNav.Append("<ul id=\"categorychecklist\" class=\"Categories_list list:category categorychecklist form-no-clear\">");
            else
                strCateNav.Append("<ul class=\"children\">");

            foreach (NorteNor_PhotoAlbums_Categorys Cate in List)
            {
                strCateNav.AppendFormat("<li id=\"category-{0}\">", Cate.ID);
                strCateNav.Append("<label class=\"selectit\">");
                strCateNav.AppendFormat("<input value=\"{0}\" type=\"checkbox\" name=\"{1}\" id=\"post_category_{2}\" {4} />{3}</label>",
                    Cate.ID, string.Format("post$category${0}", ModuleId), string.Format("post_category_{0}", ModuleId), Cate.Name, SelectList.Contains(Cate.ID) ? "checked=\"checked\"" : "");

                // Recursion depends on ParentID links forming a tree; a cycle would recurse until
                // the stack overflows.
                string SondataList = CreateCategoryJson(lst, Cate.ID, SelectList);
                if (!string.IsNullOrEmpty(SondataList))
                {
                    strCateNav.Append(SondataList);
                }
                strCateNav.Append("</li>");
            }
            strCateNav.Append("</ul>");

            // An empty level returns an empty string, so leaf categories get no empty child list.
            if (List.Count > 0)
                return strCateNav.ToString();
            else return string.Empty;
        }

        /// <summary>
        /// 绑定分组
        /// </summary>
        private void BindGroupsToPage()
        {
            //文章配置
            List<SettingEntity> ItemSetting = Setting_ItemSettingDB;
            if (ItemSetting != null && ItemSetting.Count > 0)
            {
                List<KeyValueEntity> ItemGroups = new List<KeyValueEntity>();
                foreach (SettingEntity GetItemSetting in ItemSetting)
                {

                    // Collects each distinct Group name once, in first-seen order, so each group
                    // renders one block.
                    if (!ItemGroups.Exists(r1 => r1.Key == GetItemSetting.Group))
                    {
                        ItemGroups.Add(new KeyValueEntity(GetItemSetting.Group, ""));
                    }
                }

                if (ItemGroups != null && ItemGroups.Count > 0)
                {
                    RepeaterGroup.DataSource = ItemGroups;
                    RepeaterGroup.DataBind();
                }
                // The options section is shown only when at least one setting is defined.
                divOptions.Visible = true;
            }
        }


        /// <summary>
        /// 绑定配置
        /// </summary>
        /// <param name="RepeaterOptions"></param>
        /// <param name="Group"></param>
        /// <param name="OptionCount">明细项 只有 >0 才显示该组值</param>
        private void BindOptionsToPage(Repeater RepeaterOptions, string Group,out int OptionCount)
        {
            OptionCount = 0;

            //文章配置
            List<SettingEntity> ItemSetting = Setting_ItemSettingDB;
            if (ItemSetting != null && ItemSetting.Count > 0)
            {
                // Narrows the settings to the requested group; OptionCount tells the caller
                // whether the group has anything to show.
                ItemSetting = ItemSetting.FindAll(r1 => r1.Group == Group);
                OptionCount = ItemSetting.Count;
                RepeaterOptions.DataSource = ItemSetting;
                RepeaterOptions.DataBind();
            }
        }

        /// <summary>
        /// key value info
        /// </summary>
        public string SetItemSettings()
        {

            // Builds one pair per defined setting, Name as key and the posted control value as
            // value, and serializes the list. ItemSettings reverses this. With no settings an
            // empty list is serialized.
            List<SettingEntity> ItemSetting = Setting_ItemSettingDB;
            List<KeyValueEntity> lstSettings = new List<KeyValueEntity>();
            if (ItemSetting != null && ItemSetting.Count > 0)
            {
                ControlHelper control = new ControlHelper(ModuleId);
                foreach (SettingEntity GetItemSetting in ItemSetting)
                {
                    KeyValueEntity ModuleSetting = new KeyValueEntity();
                    ModuleSetting.Key = GetItemSetting.Name;
                    ModuleSetting.Value = ControlHelper.GetWebFormValue(GetItemSetting, this);
                    lstSettings.Add(ModuleSetting);
                }
            }

            return ConvertTo.Serialize<List<KeyValueEntity>>(lstSettings);
        }



        /// <summary>
        /// 保存TAG线程
        /// </summary>
        /// <param name="Album"></param>
        public void ThreadUpdateTag(object Album)
        {
            // Called from the thread pool with the saved album as its state; albums without a
            // stored ID are skipped.
            NorteNor_PhotoAlbums_Album model = Album as NorteNor_PhotoAlbums_Album;
            if (model != null && model.ID > 0)
            {
                NorteNor_PhotoAlbums_Tags.Update(model);
            }
        }

        /// <summary>
        /// 保存分类关系线程
        /// </summary>
        /// <param name="KeyValue"></param>
        public void ThreadUpdateCategorys(object KeyValue)
        {
            // The state pair holds the album ID as text and the posted category field as value;
            // int.Parse works because the key comes from Album.ID.
            KeyValueEntity objKeyValue = KeyValue as KeyValueEntity;
            if (objKeyValue != null && !string.IsNullOrEmpty(objKeyValue.Key))
            {
                NorteNor_PhotoAlbums_Category_Relationships.Update(int.Parse(objKeyValue.Key), objKeyValue.Value.ToString());
            }
        }

	}
}
