/*
 * Renders the album management list for one module: it reads paging, status filter, search text
 * and sort order from the query string, then loads one page of albums through
 * NorteNor_PhotoAlbums_Album.FindAll and binds it to gvAlbumList. BindSearch builds the filter
 * list that BindDataList passes to the query, and BindDataList also sets RecordPages and RowRecord
 * before binding so the row events can enable or disable the sort buttons. Sorting and searching
 * never rebind in place; they write the new state into CurrentUrl and redirect, so the query
 * string remains the single source of list state. Remove, batch status and move up/down postbacks
 * change albums, then call BindDataList again and show a message through mTips.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using DotNetNuke.Entities.Users;
using DotNetNuke.UI.Utilities;

using NorteNor.Modules.PhotoAlbums.WebControls;

namespace NorteNor.Modules.PhotoAlbums
{
    public class Manager_AlbumList : basePortalModule
    { 
        protected HyperLink hlAddNewLink;
        protected HyperLink hlSortAlbums;
        protected HyperLink hlAllArticle;
        protected HyperLink hlPublishedArticle;
        protected HyperLink hlPendingArticle;
        protected HyperLink hlDraftsArticle;
        protected HyperLink hlRecycleBinArticle;
        protected TextBox txtSearch;
        protected LinkButton btnSearch;
        protected DropDownList ddlStatus;
        protected Button btnApply;
        protected Label lblRecordCount;
        protected GridView gvAlbumList;

        /// <summary>
        /// Collects the success and error messages raised by the postback handlers; each handler
        /// sets IsPostBack on it before loading a message.
        /// </summary>
        private MessageTips mTips = new MessageTips();
        /// <summary>
        /// Total page count from the last BindDataList call; RowDataBound compares it with
        /// PageIndex to find the last page.
        /// </summary>
        public int RecordPages { get; set; }
        /// <summary>
        /// Number of albums on the current page; RowDataBound uses it to spot the last row of the
        /// last page.
        /// </summary>
        public int RowRecord { get; set; }
        /// <summary>
        /// These field initializers read the request when the control is constructed, so every
        /// postback handler starts from the values in the current URL. Missing values fall back to
        /// page 1, Published status, no search, no explicit sort field and descending order.
        /// </summary>
        public int PageIndex = WebHelper.GetIntParam(HttpContext.Current.Request, "PageIndex", 1);
        public int ArticleStatus = WebHelper.GetIntParam(HttpContext.Current.Request, "Status", (int)EnumAlbumStatus.Published);
        public string Search_Title = WebHelper.GetStringParam(HttpContext.Current.Request, "SearchText", "");
        public string Orderfld = WebHelper.GetStringParam(HttpContext.Current.Request, "sort_f", "");
        public int OrderType = WebHelper.GetIntParam(HttpContext.Current.Request, "sort_t", (int)EnumOrderType.Desc);
         
        /// <summary>
        /// 获得当前页URL
        /// </summary>
        public string CurrentUrl
        {
            get
            {
                // Status is always written. sort_t is added only for ascending, because descending
                // is the default that the OrderType initializer applies when sort_t is absent.
                // PageIndex is never added, so every redirect through this URL lands on the first
                // page.
                List<string> Qpar = new List<string>();
                Qpar.Add(string.Format("Status={0}", ArticleStatus));
                if (!string.IsNullOrEmpty(Orderfld))
                {
                    Qpar.Add(string.Format("sort_f={0}", Orderfld));
                }
                if (OrderType == (int)EnumOrderType.Asc)
                {
                    Qpar.Add(string.Format("sort_t={0}", OrderType));
                }
                if (!string.IsNullOrEmpty(Search_Title))
                {
                    // Search_Title is written as stored; btnSearch_Click URL-encodes it before
                    // this runs, and BindSearch decodes it again.
                    Qpar.Add(string.Format("SearchText={0}", Search_Title));
                } 
                return this.xUrl("", "", "AlbumList", Qpar.ToArray());
            }
        }
        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindDataList()
        {
            QueryParam QParams = new QueryParam();
            // A column sort chosen in the grid header (sort_f) takes precedence over the module's
            // Sortby setting.
            if (!string.IsNullOrEmpty(Orderfld))
            {
                QParams.Orderfld = Orderfld;
                QParams.OrderType = OrderType;
            }
            else
            {
                if (Sortby == (int)EnumOrderType.OrderByPhotoTitle_Asc)
                {
                    QParams.Orderfld = "Title";
                    QParams.OrderType = (int)EnumOrderType.Asc;
                }
                else if (Sortby == (int)EnumOrderType.OrderByPhotoTitle_Desc)
                {
                    QParams.Orderfld = "Title";
                    QParams.OrderType = (int)EnumOrderType.Desc;
                }
                else if (Sortby == (int)EnumOrderType.OrderByPhotoCreateDate_Asc)
                {
                    QParams.Orderfld = "PublishTime";
                    QParams.OrderType = (int)EnumOrderType.Asc;
                }
                else if (Sortby == (int)EnumOrderType.OrderByPhotoCreateDate_Desc)
                {
                    QParams.Orderfld = "PublishTime";
                    QParams.OrderType = (int)EnumOrderType.Desc;
                }
                else if (Sortby == (int)EnumOrderType.OrderBy_Sort)
                {
                    // Manual sort order uses a compound clause, "Sort desc,ID", so albums with
                    // equal Sort values still come out in a fixed order.
                    QParams.Orderfld = string.Format("{0} desc,{1}", "Sort", "ID");
                    QParams.OrderType = (int)EnumOrderType.Desc;
                }
                else
                {
                    // Any other Sortby value falls back to newest ID first.
                    QParams.Orderfld = "ID";
                    QParams.OrderType = (int)EnumOrderType.Desc;
                }
            }
            int recordcount = 0;
            QParams.PageSize = ManagerPageSize;
            QParams.PageIndex = PageIndex;
            QParams.Where = this.BindSearch();
            List<NorteNor_PhotoAlbums_Album> list = NorteNor_PhotoAlbums_Album.FindAll(QParams, out recordcount);
            // RecordCount is assigned only after FindAll returns the total through its out
            // parameter, and Pages is read from QParams only after that.
            QParams.RecordCount = recordcount;
            this.RecordPages = QParams.Pages;
            // RecordPages and RowRecord must be set before DataBind below, because
            // gvAlbumList_RowDataBound reads them for each row while binding.
            this.RowRecord = list.Count;

            // Placeholders are reordered so the text reads as the count, then the Items label,
            // then the page count, then the Pages label; for example 42 records over 5 pages gives
            // "42 Items / 5 Pages".
            lblRecordCount.Text = string.Format("{0} {2} / {1} {3}", recordcount, RecordPages, this.ViewResourceText("Title_Items", "Items"), this.ViewResourceText("Title_Pages", "Pages"));


            // Users who are neither administrator nor admin get counts limited to albums they
            // created, which matches the CreateUser filter BindSearch adds for them.
            bool NeedJustShowOwner = (!this.IsAdministrator && !this.IsAdmin);
            this.hlAllArticle.Text = string.Format("{1} ({0})", NorteNor_PhotoAlbums_Album.FindCountByStatus(this.ModuleId, (int)EnumAlbumStatus.AllArticle, NeedJustShowOwner, this.UserId), this.ViewResourceText(hlAllArticle.ID, "All"));
            this.hlPublishedArticle.Text = string.Format("{1} ({0})", NorteNor_PhotoAlbums_Album.FindCountByStatus(this.ModuleId, (int)EnumAlbumStatus.Published, NeedJustShowOwner, this.UserId), this.ViewResourceText(hlPublishedArticle.ID, "Published"));
            this.hlPendingArticle.Text = string.Format("{1} ({0})", NorteNor_PhotoAlbums_Album.FindCountByStatus(this.ModuleId, (int)EnumAlbumStatus.Pending, NeedJustShowOwner, this.UserId), this.ViewResourceText(hlPendingArticle.ID, "Pending"));
            this.hlDraftsArticle.Text = string.Format("{1} ({0})", NorteNor_PhotoAlbums_Album.FindCountByStatus(this.ModuleId, (int)EnumAlbumStatus.Drafts, NeedJustShowOwner, this.UserId), this.ViewResourceText(hlDraftsArticle.ID, "Drafts"));
            this.hlRecycleBinArticle.Text = string.Format("{1} ({0})", NorteNor_PhotoAlbums_Album.FindCountByStatus(this.ModuleId, (int)EnumAlbumStatus.RecycleBin, NeedJustShowOwner, this.UserId), this.ViewResourceText(hlRecycleBinArticle.ID, "Recycle Bin"));


            gvAlbumList.DataSource = list;
            gvAlbumList.DataBind();
            // Passes an empty album so the grid still has a row shape when the list is empty.
            this.BindGridViewEmpty(gvAlbumList, new NorteNor_PhotoAlbums_Album());

            // The sort column is shown only when the module is set to manual ordering, since the
            // up/down buttons only matter for that order.
            gvAlbumList.Columns[7].Visible = (this.Sortby == (int)EnumOrderType.OrderBy_Sort);

        }

        private void BindPageItem()
        {
            // The All link passes -1. BindSearch treats any negative status as no status filter.
            this.hlAllArticle.NavigateUrl = this.xUrl("Status", "-1", "AlbumList");
            this.hlPublishedArticle.NavigateUrl = this.xUrl("Status", ((int)EnumAlbumStatus.Published).ToString(), "AlbumList");
            this.hlPendingArticle.NavigateUrl = this.xUrl("Status", ((int)EnumAlbumStatus.Pending).ToString(), "AlbumList");
            this.hlDraftsArticle.NavigateUrl = this.xUrl("Status", ((int)EnumAlbumStatus.Drafts).ToString(), "AlbumList");
            this.hlRecycleBinArticle.NavigateUrl = this.xUrl("Status", ((int)EnumAlbumStatus.RecycleBin).ToString(), "AlbumList");

            switch (ArticleStatus)
            {
                case (int)EnumAlbumStatus.AllArticle:
                    this.hlAllArticle.CssClass = "btn btn-default active";
                    break;
                case (int)EnumAlbumStatus.Published:
                    this.hlPublishedArticle.CssClass = "btn btn-default active";
                    break;
                case (int)EnumAlbumStatus.Pending:
                    this.hlPendingArticle.CssClass = "btn btn-default active";
                    break;
                case (int)EnumAlbumStatus.Drafts:
                    this.hlDraftsArticle.CssClass = "btn btn-default active";
                    break;
                case (int)EnumAlbumStatus.RecycleBin:
                    this.hlRecycleBinArticle.CssClass = "btn btn-default active";
                    break;
                // A status value that matches none of the tabs highlights Published, which is also
                // the default when Status is absent.
                default:
                    this.hlPublishedArticle.CssClass = "btn btn-default active";
                    break;
            }

            this.hlAddNewLink.NavigateUrl = this.xUrl("Album");
            this.hlSortAlbums.NavigateUrl = this.xUrl("SortAlbum"); 

            if (!this.IsAdministrator && !this.IsAdmin)
            {
                // Non-admin users lose the second entry of the batch status list; btnApply_Click
                // also refuses the Published status for them on the server side.
                ddlStatus.Items.RemoveAt(1);
            }
        }

        private List<SearchParam> BindSearch()
        {
            // Each SearchParam becomes one condition of the Where list passed to FindAll in
            // BindDataList.
            List<SearchParam> QParams = new List<SearchParam>();

            //搜索当前模块
            QParams.Add(new SearchParam("ModuleId", this.ModuleId, SearchType.Equal));
            
            //只有本人才能看到自己的文章
            if (!this.IsAdministrator && !this.IsAdmin)
            {
                // Non-admins only see rows they created.
                QParams.Add(new SearchParam("CreateUser", this.UserId, SearchType.Equal));
            }

            //内容状态搜索
            if (ArticleStatus >= 0)
            {
                QParams.Add(new SearchParam("Status", ArticleStatus, SearchType.Equal));
            }

            if (!string.IsNullOrEmpty(Search_Title))
            {
                // Writes the decoded term back into the search box so the user sees the active
                // search after the redirect.
                txtSearch.Text = HttpUtility.UrlDecode(Search_Title);
                //按名称搜索
                QParams.Add(new SearchParam("Title", HttpUtility.UrlDecode(Search_Title), SearchType.Like));
            }

            return QParams;
        }


        #region 事件
        /// <summary>
        /// 页面载入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                // The lists are bound only on first load; postback handlers that change data call
                // BindDataList themselves.
                if (!Page.IsPostBack)
                {
                    this.BindDataList();
                    this.BindPageItem();

                    // Pressing Enter (key code 13) in the search box triggers btnSearch instead of
                    // the form's default button.
                    ClientAPI.RegisterKeyCapture(this.txtSearch, this.btnSearch, 13);
                }
            }
            catch (Exception exc)
            {
                //Module failed to load
                ProcessModuleLoadException(exc);
            }

        }
        /// <summary>
        /// 给表格添加自定义的HeaderTemple
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvAlbumList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            int id = 0;
            // RowCreated runs before RowDataBound. The checkbox cell it inserts at index 0 shifts
            // every later cell, which is why RowDataBound writes to higher cell indexes.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                #region 表头内容
                //添加HeaderTemple 的 CheckBox 事件
                TableCell tempTableCell = new TableCell();
                tempTableCell.Width = Unit.Pixel(5);
                // Select-all checkbox; it calls the client-side SelectAll function.
                tempTableCell.Text = "<label> <input id='CheckboxAll' value='0' type='checkbox' class='input_text' onclick='SelectAll()'/></label>";
                e.Row.Cells.AddAt(0, tempTableCell);
                foreach (TableCell MyTHCell in e.Row.Cells)
                {
                    if (MyTHCell.Controls.Count > 0 && MyTHCell.Controls[0] is LinkButton)
                    {
                        string temp = ((LinkButton)MyTHCell.Controls[0]).CommandArgument;

                        // Only the header link whose CommandArgument matches the current sort
                        // field gets an icon. Title uses the alphabetic icon and other fields use
                        // the amount icon, each with an asc or desc suffix taken from OrderType.
                        if (temp == Orderfld)
                        {
                            LinkButton tempBtn = ((LinkButton)MyTHCell.Controls[0]);
                            tempBtn.Text += string.Format("<i class=\"fa {0}{1}\"></i>", Orderfld == "Title" ? "fa-sort-alpha-" : "fa-sort-amount-", OrderType == (int)EnumOrderType.Asc ? "asc" : "desc");
                        }
                    }
                }
                #endregion
            }
            else
            {
                // Every non-header row gets a checkbox named "Checkbox" whose value is the album
                // ID. When the form posts, the checked values arrive as one comma-separated field,
                // which btnApply_Click splits.
                id = Convert.ToInt32(DataBinder.Eval(e.Row.DataItem, "ID"));
                TableCell tempTableCell = new TableCell();
                tempTableCell.Width = Unit.Pixel(5);
                tempTableCell.Text = string.Format("<label> <input name='Checkbox' id='Checkbox' value='{0}' type='checkbox' type-item=\"true\" class=\"input_text\" /></label>", id);
                e.Row.Cells.AddAt(0, tempTableCell);
            }
        }
        /// <summary>
        /// 给表格绑定数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvAlbumList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                NorteNor_PhotoAlbums_Album item = e.Row.DataItem as NorteNor_PhotoAlbums_Album;
                if (item != null && item.ID > 0)
                {
                    #region 动态处理管理菜单

                    HyperLink btnEdit = e.Row.FindControl("hlEdit") as HyperLink;
                    HyperLink btnMobileEdit = e.Row.FindControl("hlMobileEdit") as HyperLink;
 
                    LinkButton btnRemove = e.Row.FindControl("btnRemove") as LinkButton;
                    LinkButton btnMobileRemove = e.Row.FindControl("btnMobileRemove") as LinkButton;

                    LinkButton btnSortUp = e.Row.FindControl("lbSortUp") as LinkButton;
                    LinkButton btnSortDown = e.Row.FindControl("lbSortDown") as LinkButton;
                    LinkButton btnMobileSortUp = e.Row.FindControl("lbMobileSortUp") as LinkButton;
                    LinkButton btnMobileSortDown = e.Row.FindControl("lbMobileSortDown") as LinkButton;

                    HyperLink hlTitle;//详细文章 
                    string tempV;
                    // The album ID is the CommandArgument for all four sort buttons; lbSort_Click
                    // loads the album from it.
                    btnMobileSortUp.CommandArgument = tempV = btnMobileSortDown.CommandArgument = item.ID.ToString();
                    btnSortDown.CommandArgument = tempV;
                    btnSortUp.CommandArgument = tempV;
               
                    // Up is disabled only for the first row of page 1, and down only for the last
                    // row of the last page. For example, with RecordPages = 3 and RowRecord = 4 on
                    // page 3, the row at index 3 cannot move down.
                    btnSortUp.Enabled = btnMobileSortUp.Enabled = !(this.PageIndex == 1 && e.Row.RowIndex == 0);

                    btnSortDown.Enabled = btnMobileSortDown.Enabled = !(this.PageIndex == this.RecordPages && (e.Row.RowIndex + 1) == this.RowRecord);

                    hlTitle = e.Row.FindControl("HLArticleTitle") as HyperLink;

                    btnMobileRemove.CommandArgument = tempV = item.ID.ToString();
                    btnRemove.CommandArgument = tempV;

                    // The confirm text tells the user what Remove will do. An album already in the
                    // recycle bin is deleted for good; any other album is only moved to the
                    // recycle bin (see btnRemove_Click).
                    if (item.Status == (int)EnumAlbumStatus.RecycleBin)
                    {//已经处于垃圾箱时
                        btnRemove.Attributes.Add("onClick", "javascript:return confirm('" + DotNetNuke.Services.Localization.Localization.GetString("DeleteItem") + "');");
                        btnMobileRemove.Attributes.Add("onClick", "javascript:return confirm('" + DotNetNuke.Services.Localization.Localization.GetString("DeleteItem") + "');");
                    }
                    else
                    {
                        btnRemove.Attributes.Add("onClick", "javascript:return confirm('" + this.ViewResourceText("DeleteRecycleItem", "Are you sure to move it to recycle bin?") + "');");
                        btnMobileRemove.Attributes.Add("onClick", "javascript:return confirm('" + this.ViewResourceText("DeleteRecycleItem", "Are you sure to move it to recycle bin?") + "');");
                    }

                    btnEdit.NavigateUrl = btnMobileEdit.NavigateUrl = this.xUrl("ID", item.ID.ToString(), "Album");

                    // The title is HTML-encoded because a HyperLink's Text is rendered as markup.
                    hlTitle.Text = HttpUtility.HtmlEncode(item.Title);
                    hlTitle.NavigateUrl = CommonFriendlyUrls.ArticleFriendlyUrl(item, this);


                    UserInfo aUser = UserController.GetUser(PortalId, item.CreateUser, false);

                    // The creator's user name is shown only when a real user (UserID > 0) is found
                    // in this portal; otherwise the cell is left blank. Cell indexes here count
                    // the checkbox cell inserted at 0.
                    e.Row.Cells[4].Text = aUser != null && aUser.UserID>0 ? aUser.Username : ""; 
                    e.Row.Cells[7].Text = EnumHelper.GetEnumTextVal(item.Status, typeof(EnumAlbumStatus));
                    e.Row.Cells[5].Text = item.PublishTime.ToString();
                    e.Row.Cells[6].Text = item.EndTime.ToString();

                    #endregion


                }
            }
        }

        protected void gvAlbumList_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Clicking the current sort column flips its direction. Clicking a different column
            // keeps the current OrderType, which is descending unless sort_t says otherwise.
            if (Orderfld == e.SortExpression)
            {
                if (OrderType == (int)EnumOrderType.Asc)
                {
                    OrderType = (int)EnumOrderType.Desc;
                }
                else
                {
                    OrderType = (int)EnumOrderType.Asc;
                }
            }
            // The new sort reaches BindDataList only through the redirected URL, because
            // CurrentUrl carries sort_f and sort_t.
            Orderfld = e.SortExpression;
            //绑定数据
            Response.Redirect(CurrentUrl);
        } 

        protected void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                LinkButton btn = (LinkButton)sender;
                // CommandArgument holds the album ID that RowDataBound assigned.
                if (btn != null && !string.IsNullOrEmpty(btn.CommandArgument))
                {
                    mTips.IsPostBack = true;

                    NorteNor_PhotoAlbums_Album aObj = NorteNor_PhotoAlbums_Album.FindByKeyForEdit(btn.CommandArgument);
                    // CanManageAlbum must approve the album, so a posted ID alone is not enough to
                    // change it.
                    if (aObj != null && aObj.ID > 0 && CanManageAlbum(aObj))
                    {
                        // Removal has two stages. The first Remove moves the album to the recycle
                        // bin; a Remove on an album already there deletes it. Category links,
                        // comments and photos are deleted only after the album row itself is
                        // deleted (Delete returns a positive count).
                        if (aObj.Status == (int)EnumAlbumStatus.RecycleBin)
                        {
                            //删除文章
                            if (aObj.Delete() > 0)
                            {
                                //删除栏目关联
                                NorteNor_PhotoAlbums_Category_Relationships.DeleteByAlbumID(aObj.ID);
                                //删除评论
                                NorteNor_PhotoAlbums_Comments.DeleteByAlbumID(aObj.ID);
                                //删除附件
                                NorteNor_PhotoAlbums_AlbumPhoto.DeleteByAlbumID(aObj.ID);

                                mTips.LoadMessage("DeleteAlbumSuccess", EnumTips.Success, this, aObj.Title);
                            }
                            else
                            {
                                mTips.LoadMessage("DeleteAlbumError", EnumTips.Success, this, aObj.Title);
                            }
                        }
                        else
                        {
                            // The status change is saved through Update; a positive return counts
                            // as success.
                            aObj.Status = (int)EnumAlbumStatus.RecycleBin;
                            //移入回收站
                            if (aObj.Update() > 0)
                            {
                                mTips.LoadMessage("DeleteAlbumSuccess", EnumTips.Success, this, aObj.Title);
                            }
                            else
                            {
                                mTips.LoadMessage("DeleteAlbumError", EnumTips.Success, this, aObj.Title);
                            }
                        }

                        // Rebinds so the grid and the status tab counts show the change without a
                        // redirect.
                        this.BindDataList();
                    }
                }
            }
            catch (Exception exc)
            {
                //Module failed to load
                ProcessModuleLoadException(exc);
            }
        }

        #region 搜索框事件
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // The term is URL-encoded here because CurrentUrl puts it into the query string as
                // is.
                Search_Title = HttpUtility.UrlEncode(this.txtSearch.Text.Trim());
                //绑定数据
                Response.Redirect(CurrentUrl, false);
            }
            catch (Exception exc)
            {
                //Module failed to load
                ProcessModuleLoadException(exc);
            }
        }
        #endregion
        #region 批量工具条
        protected void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads the selected status straight from the posted form by the control's
                // UniqueID; -1 means nothing usable was posted, and then nothing changes.
                int state = WebHelper.GetIntParam(Request, ddlStatus.UniqueID, -1);
                // Non-admins may apply any status except Published.
                if (state >= 0 && (this.IsAdministrator || this.IsAdmin || state != (int)EnumAlbumStatus.Published))
                {
                    string val = WebHelper.GetStringParam(Request, "Checkbox", "");
                    // Split yields the IDs of the checked rows; TryParse skips empty or
                    // non-numeric entries, so an empty post changes nothing.
                    string[] valid = val.Split(new char[] { ',' });
                    int _tempID = 0;
                    for (int i = 0; i < valid.Length; i++)
                    {
                        if (int.TryParse(valid[i], out _tempID))
                        {

                            NorteNor_PhotoAlbums_Album aObj = NorteNor_PhotoAlbums_Album.FindByKeyForEdit(_tempID);
                            if (aObj != null && aObj.ID > 0 && CanManageAlbum(aObj))
                            {
                                //是直接删除
                                if (aObj.Status == (int)EnumAlbumStatus.RecycleBin && state == (int)EnumAlbumStatus.RecycleBin)
                                {
                                    //删除文章
                                    if (aObj.Delete() > 0)
                                    {
                                        //删除栏目关联
                                        NorteNor_PhotoAlbums_Category_Relationships.DeleteByAlbumID(aObj.ID);
                                        //删除评论
                                        NorteNor_PhotoAlbums_Comments.DeleteByAlbumID(aObj.ID);
                                        //删除附件
                                        NorteNor_PhotoAlbums_AlbumPhoto.DeleteByAlbumID(aObj.ID);
                                    }
                                }
                                else
                                {//设置状态
                                    aObj.Status = state;
                                    aObj.Update();
                                }
                            }
                        }
                    }

                    // Rebinds before showing the message; the message shows the applied status
                    // name even if some rows were skipped.
                    this.BindDataList();
                    mTips.IsPostBack = true;
                    mTips.LoadMessage("ApplyStatusSuccess", EnumTips.Success,this, EnumHelper.GetEnumTextVal(state, typeof(EnumAlbumStatus)));
                }

            }
            catch (Exception exc)
            {
                //Module failed to load
                ProcessModuleLoadException(exc);
            }
        }
        #endregion
        #endregion

        #region 排序控制事件
        protected void lbSort_Click(object sender, EventArgs e)
        {
            LinkButton btn = (LinkButton)sender;
            if (btn != null)
            {
                NorteNor_PhotoAlbums_Album aObj = NorteNor_PhotoAlbums_Album.FindByKeyForEdit(btn.CommandArgument);
                mTips.IsPostBack = true;
                // The direction comes from the button's ToolTip: "down" moves the album down, and
                // any other value moves it up.
                if (btn.ToolTip == "down")
                {
                    // SortItems receives the module and current status filter, so the move is
                    // limited to the albums this list shows.
                    NorteNor_PhotoAlbums_Album.SortItems(aObj, EnumMoveType.Down, this.ModuleId, this.ArticleStatus);
                    mTips.LoadMessage("DownMoveGallerySuccess", EnumTips.Success, this, "");
                }
                else
                {
                    NorteNor_PhotoAlbums_Album.SortItems(aObj, EnumMoveType.Up, this.ModuleId, this.ArticleStatus);
                    mTips.LoadMessage("UpMoveGallerySuccess", EnumTips.Success, this, "");
                }
                // Rebinds so the new order and the enabled state of the up/down buttons are shown
                // right away.
                this.BindDataList();
            }
        }
        #endregion
    }
}
