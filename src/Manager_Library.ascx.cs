/*
 * Lists media files for the current portal in a paged, sortable, filterable grid and deletes files
 * one at a time or in bulk. Paging, type filter, search text and sort settings come from the query
 * string when the control is created. CurrentUrl rebuilds them into a link, so sorting and search
 * work by redirecting to a new URL rather than by rebinding in place. BindSearch builds the filter
 * list that BindDataList uses for the grid and its counts. IsInLibraryScope applies the same
 * portal and owner rules to each photo before the delete handlers remove its record, its album
 * links and its file on disk.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DotNetNuke;
using DotNetNuke.Entities.Users;
using DotNetNuke.Security;
using DotNetNuke.Security.Permissions;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.FileSystem;
using DotNetNuke.Services.Localization;
using DotNetNuke.UI.Modules;
using System.IO;
using DotNetNuke.UI.Utilities;

namespace NorteNor.Modules.PhotoAlbums
{
    #region 媒体管理
    /// <summary>
    /// 媒体管理
    /// </summary>
    /// <remarks>
    /// </remarks>
    /// <history>
    /// </history>
    public partial class Manager_Library : basePortalModule
    {
        private MessageTips mTips = new MessageTips();
        /// <summary>
        /// These field initializers read the current request's query string when the control is
        /// constructed, so they hold the values of the request that built the page. PageIndex
        /// defaults to 1 and FileType to -1, meaning no type filter.
        /// </summary>
        public int PageIndex = WebHelper.GetIntParam(System.Web.HttpContext.Current.Request, "PageIndex", 1);
        public int RecordPages { get; set; }
        public int FileType = WebHelper.GetIntParam(System.Web.HttpContext.Current.Request, "type", -1);
        public string Search_Title = WebHelper.GetStringParam(System.Web.HttpContext.Current.Request, "SearchText", "");
        public string Orderfld = WebHelper.GetStringParam(System.Web.HttpContext.Current.Request, "sort_f", "");
        /// <summary>
        /// Defaults to descending. CurrentUrl therefore adds sort_t only for ascending, and a
        /// missing sort_t reads back as descending.
        /// </summary>
        public int OrderType = WebHelper.GetIntParam(System.Web.HttpContext.Current.Request, "sort_t", (int)EnumOrderType.Desc);

        public string CurrentUrl
        {
            get
            {
                List<string> param = new List<string>();
                // Only parameters that differ from their defaults are added. With type 2, sort
                // field Title and ascending order the link carries type=2, sort_f=Title and sort_t
                // set to the ascending value. PageIndex is never included, so any redirect through
                // this URL returns to page 1.
                if (this.FileType >= 0)
                {
                    param.Add(string.Format("type={0}",FileType));
                }
                if (!String.IsNullOrEmpty(Orderfld))
                {
                    param.Add(string.Format("sort_f={0}",Orderfld));
                }
                if (OrderType == (int)EnumOrderType.Asc)
                {
                    param.Add(string.Format("sort_t={0}",OrderType));
                }
                if (!String.IsNullOrEmpty(Search_Title))
                {
                    // Added as stored. btnSearch_Click URL-encodes the text before storing it
                    // here, and BindSearch decodes it when reading.
                    param.Add(string.Format("SearchText={0}",Search_Title));
                }
                return this.xUrl("", "", "Library", param.ToArray());
            }
        }
        /// <summary>
        /// 显示媒体文件列表
        /// </summary>
        private void BindDataList()
        {
            var qp =  new QueryParam();
            qp.OrderType = OrderType;
            if (!String.IsNullOrEmpty(Orderfld))
            {
                qp.Orderfld = Orderfld;
            }
            else
            {
                // With no sort field in the URL, the grid is ordered by ID in the current
                // direction, which is descending by default.
                qp.Orderfld =  "ID";
            }

            int totalCount = 0;
            qp.PageSize = this.ManagerPageSize;
            qp.PageIndex = PageIndex;
            qp.Where = BindSearch();
            List<NorteNor_PhotoAlbums_Photo> photos = NorteNor_PhotoAlbums_Photo.FindAll(qp,out totalCount);
            qp.RecordCount = totalCount;
            // Pages is read only after RecordCount is set from the query's total, since the page
            // count depends on it. The label shows total items first, then pages.
            RecordPages = qp.Pages;
            lblRecordCount.Text = string.Format("{0} {2} / {1} {3}", totalCount, RecordPages, ViewResourceText("Title_Items", "Items"), ViewResourceText("Title_Pages", "Pages"));
            // Each filter button caption carries its own count from a separate FindCountByType
            // query, whatever filter is currently applied.
            hlFileMateAll.Text = string.Format("{1} ({0})", NorteNor_PhotoAlbums_Photo.FindCountByType(0, (int)EnumAlbumPhotoTypes.All), ViewResourceText("hlFileMateAll", "All"));
            hlFileMateImage.Text = string.Format("{1} ({0})", NorteNor_PhotoAlbums_Photo.FindCountByType(0, (int)EnumAlbumPhotoTypes.Images), ViewResourceText("hlFileMateImage", "Image"));
            hlFileMateZip.Text = string.Format("{1} ({0})", NorteNor_PhotoAlbums_Photo.FindCountByType(0, (int)EnumFileType.Zip), ViewResourceText("hlFileMateZip", "Zip"));
            hlFileMateVideo.Text = string.Format("{1} ({0})", NorteNor_PhotoAlbums_Photo.FindCountByType(0, (int)EnumAlbumPhotoTypes.Video), ViewResourceText("hlFileMateVideo", "Video"));
            hlFileMateDoc.Text = string.Format("{1} ({0})", NorteNor_PhotoAlbums_Photo.FindCountByType(0, (int)EnumFileType.Txt), ViewResourceText("hlFileMateDoc", "Doc"));

            gvCommentList.DataSource = photos;
            gvCommentList.DataBind();
            // Called after binding with a blank photo, for the case where the query returned no
            // rows.
            this.BindGridViewEmpty(gvCommentList, new NorteNor_PhotoAlbums_Photo());
        }

        /// <summary>
        /// 绑定页面元素
        /// </summary>
        private void BindPageItem()
        {
            // The "All" link carries no type parameter. The others pass the enum value as type,
            // which FileType reads back on the next request.
            hlFileMateAll.NavigateUrl = this.xUrl("Library");
            hlFileMateImage.NavigateUrl = this.xUrl("type", ((int)EnumAlbumPhotoTypes.Images).ToString(), "Library");
            hlFileMateZip.NavigateUrl = this.xUrl("type", ((int)EnumFileType.Zip).ToString(), "Library");
            hlFileMateVideo.NavigateUrl = this.xUrl("type",((int)EnumAlbumPhotoTypes.Video).ToString(), "Library");
            hlFileMateDoc.NavigateUrl = this.xUrl("type", ((int)EnumFileType.Txt).ToString(), "Library");

            switch (FileType)
            {
                case (int)EnumAlbumPhotoTypes.All:
                    hlFileMateAll.CssClass = "btn btn-default active";
                    break;
                case (int)EnumAlbumPhotoTypes.Images:
                    hlFileMateImage.CssClass = "btn btn-default active";
                    break;
                case (int)EnumFileType.Zip:
                    hlFileMateZip.CssClass = "btn btn-default active";
                    break;
                case (int)EnumAlbumPhotoTypes.Video:
                    hlFileMateVideo.CssClass = "btn btn-default active";
                    break;
                case (int)EnumFileType.Txt:
                    hlFileMateDoc.CssClass = "btn btn-default active";
                    break;
                // Any unrecognised type value, including the -1 default, highlights "All",
                // matching the unfiltered list.
                default:
                    hlFileMateAll.CssClass = "btn btn-default active";
                    break;
            }

            // The upload page URL goes into a data attribute rather than NavigateUrl, for client
            // script to use. It passes module, portal and tab IDs as query parameters.
            hlAddNewLink.Attributes.Add("data-href", string.Format("{0}Resource_jQueryFileUpload.aspx?ModuleId={1}&PortalId={2}&TabId={3}",
                ModulePath,
                ModuleId,
                PortalId,
                TabId
                ));

            hlSynchronizeFiles.NavigateUrl = this.xUrl("Synchronize");
        }

        /// <summary>
        /// 搜索分配
        /// </summary>
        /// <returns></returns>
        private List<SearchParam> BindSearch()
        {
            var searchParams = new List<SearchParam>();

            searchParams.Add( new SearchParam("PortalId", PortalId, SearchType.Equal));
            // Users who are neither administrators nor admins see only files where they are
            // recorded as LastUser. Administrators see the whole portal.
            if (!IsAdministrator && !IsAdmin)
            {
                searchParams.Add(new SearchParam("LastUser", UserId, SearchType.Equal));
            }
            if (FileType >= 0)
            {
                // ByType returns the list to use, so the result replaces searchParams instead of
                // being added to it.
                searchParams = NorteNor_PhotoAlbums_Photo.ByType(searchParams, FileType);
            }
            if (!String.IsNullOrEmpty(Search_Title))
            {
                // The search box is refilled with the decoded text so the term stays visible after
                // the redirect.
                txtSearch.Text = HttpUtility.UrlDecode(Search_Title);
                searchParams.Add(new SearchParam("Name", HttpUtility.UrlDecode(Search_Title), SearchType.Like));
            }
            return searchParams;
        }

        /// <summary>
        /// 判断媒体文件是否属于当前门户及用户可管理范围
        /// </summary>
        /// <param name="photoId"></param>
        /// <returns></returns>
        private bool IsInLibraryScope(int photoId)
        {
            // Uses the same portal and LastUser rules as BindSearch, narrowed to a single ID. A
            // non-admin therefore gets false for a photo owned by someone else, even though it
            // exists.
            var qp = new QueryParam();
            qp.OrderType = (int)EnumOrderType.Desc;
            qp.Orderfld = "ID";
            qp.PageSize = 1;
            qp.PageIndex = 1;

            var where = new List<SearchParam>();
            where.Add(new SearchParam("PortalId", PortalId, SearchType.Equal));
            if (!IsAdministrator && !IsAdmin)
            {
                where.Add(new SearchParam("LastUser", UserId, SearchType.Equal));
            }
            where.Add(new SearchParam("ID", photoId, SearchType.Equal));
            qp.Where = where;

            int count = 0;
            List<NorteNor_PhotoAlbums_Photo> items = NorteNor_PhotoAlbums_Photo.FindAll(qp, out count);
            // Checks the returned rows for the ID rather than relying on the count alone. A null
            // result counts as out of scope.
            return items != null && items.Exists(r => r.ID == photoId);
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <history>
        /// </history>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!this.IsPostBack)
                {
                    BindDataList();
                    // Both run only on the first request. Postback handlers call BindDataList
                    // themselves or redirect.
                    BindPageItem();
                    // Pressing Enter (key code 13) in the search box triggers btnSearch.
                    ClientAPI.RegisterKeyCapture(txtSearch, btnSearch, 13);
                }
            }
            catch (Exception exc)            //模块失败时给出提示
            {
                ProcessModuleLoadException(exc);
            }
        }

        /// <summary>
        /// GridView 行数据创建时生成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvCommentList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            int photoId = 0;
            // A select-all checkbox cell is inserted at position 0. Every column index used in
            // RowDataBound therefore counts this extra cell.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                TableCell tbAll = new TableCell();
                tbAll.Width = Unit.Pixel(5);
                tbAll.Text = "<label> <input id='CheckboxAll' value='0' type='checkbox' class='input_text' onclick='SelectAll()'/></label>";
                e.Row.Cells.AddAt(0, tbAll);
                foreach (TableCell tc in e.Row.Cells)
                {
                    // Sortable headers render as a LinkButton whose CommandArgument is the sort
                    // expression. Only the column matching the current sort field gets an arrow
                    // icon.
                    if (tc.Controls.Count > 0 && tc.Controls[0] is LinkButton)
                    {
                        string command_argument = ((LinkButton)tc.Controls[0]).CommandArgument;
                        if (command_argument == Orderfld)
                        {
                            LinkButton link_btn = (LinkButton)tc.Controls[0];
                            // Title uses the alphabetic icon and every other field the numeric
                            // one, with the suffix asc or desc. For example, sorting by Title
                            // ascending gives "fa fa-sort-alpha-asc".
                            link_btn.Text += string.Format("<i class=\"fa {0}{1}\"></i>", Orderfld == "Title" ? "fa-sort-alpha-" : "fa-sort-amount-", OrderType == (int)EnumOrderType.Asc ? "asc" : "desc");
                        }
                    }
                }
            }
            else
            {
                photoId = Convert.ToInt32(DataBinder.Eval(e.Row.DataItem, "ID"));
                TableCell tbSingle = new TableCell();
                tbSingle.Width = Unit.Pixel(5);
                // Every row checkbox shares the name "Checkbox" and carries the photo ID. The
                // browser posts the checked values under that name, which btnApply_Click reads as
                // a comma-separated list.
                tbSingle.Text = string.Format("<label> <input name='Checkbox' id='Checkbox' value='{0}' type='checkbox' type-item=\"true\" class=\"input_text\" /></label>", photoId);
                e.Row.Cells.AddAt(0, tbSingle); 
            }

        }

        /// <summary>
        /// GridView 绑定事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvCommentList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                NorteNor_PhotoAlbums_Photo dataItem = e.Row.DataItem as NorteNor_PhotoAlbums_Photo;
                if (dataItem != null && dataItem.ID > 0)
                {
                    HyperLink hlEdit = e.Row.FindControl("hlEdit") as HyperLink;
                    HyperLink hlMobileEdit = e.Row.FindControl("hlMobileEdit") as HyperLink;
                    LinkButton btnRemove = e.Row.FindControl("btnRemove") as LinkButton;
                    LinkButton btnMobileRemove = e.Row.FindControl("btnMobileRemove") as LinkButton;
                    // Both the desktop and mobile remove buttons carry the photo ID, and
                    // btnRemove_Click reads it back from the sender's CommandArgument.
                    btnMobileRemove.CommandArgument = btnRemove.CommandArgument = dataItem.ID.ToString();
                    btnRemove.Attributes.Add("onClick", "javascript:return confirm('" + Localization.GetString("DeleteItem") + "');");
                    btnMobileRemove.Attributes.Add("onClick", "javascript:return confirm('" + Localization.GetString("DeleteItem") + "');");

                    hlMobileEdit.NavigateUrl =  hlEdit.NavigateUrl = this.xUrl("ID", dataItem.ID.ToString(), "AddMedia");
                    // Cells 3, 4 and 5 are positions after the inserted checkbox column. "--"
                    // stays when LastUser is not set or the user cannot be found in this portal.
                    e.Row.Cells[3].Text = "--";
                    if (dataItem.LastUser > 0)
                    {
                        var lastuser = UserController.GetUserById(PortalId, dataItem.LastUser);
                        if (lastuser != null && lastuser.UserID > 0)
                            e.Row.Cells[3].Text = String.Format("{0}<br />{1}", lastuser.Username, lastuser.DisplayName);
                    }
                    e.Row.Cells[4].Text = dataItem.LastTime.ToShortDateString();
                    e.Row.Cells[5].Text = EnumHelper.GetEnumTextVal(dataItem.Status, typeof(EnumFileStatus));

                    var lblFileExtension = e.Row.FindControl("lblFileExtension") as Label;
                    lblFileExtension.Text = dataItem.FileSuffix;
                    var imgFileName = e.Row.FindControl("imgFileName") as Image;
                    var hlFileName = e.Row.FindControl("hlFileName") as HyperLink;
                    // Removes every occurrence of "." plus the suffix from the file name to show a
                    // bare name. The suffix itself appears in its own label.
                    hlFileName.Text = dataItem.FileName.Replace("." + dataItem.FileSuffix, "");
                    imgFileName.ImageUrl = this.GetPhotoExtension(dataItem);
                    hlFileName.NavigateUrl = GetPhotoPath(dataItem);
                    var lblSize = e.Row.FindControl("lblSize") as Label;
                    // FileSize is treated as kilobytes. Values above 1024 are shown divided by
                    // 1024 as MB, so 2048 shows as "2 MB" and 500 as "500 KB".
                    if (dataItem.FileSize > 1024)
                    {
                        lblSize.Text = string.Format("{0} MB", dataItem.FileSize / 1024);
                    }
                    else { 
                        lblSize.Text = string.Format("{0} KB", dataItem.FileSize); 
                    }


                }
            }
        }

        /// <summary>
        /// GridView 排序事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvCommentList_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Clicking the column already sorted flips the direction. Clicking a different column
            // keeps the current direction and switches the field.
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
            Orderfld = e.SortExpression;
            // Passing false lets the request finish normally instead of ending it. The new page
            // reads sort_f and sort_t from the rebuilt URL.
            Response.Redirect(CurrentUrl, false);
        }

        /// <summary>
        /// 删除媒体事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                LinkButton s = (LinkButton)sender;
                if (s != null && !String.IsNullOrEmpty(s.CommandArgument))
                {
                    mTips.IsPostBack = true;
                    // The ID comes from the clicked button, and IsInLibraryScope rechecks portal
                    // and ownership before anything is removed.
                    var item = NorteNor_PhotoAlbums_Photo.FindByKeyForEdit(s.CommandArgument);
                    if (item != null && item.ID > 0 && IsInLibraryScope(item.ID))
                    {
                        // The physical path is resolved from the loaded record before it is
                        // deleted.
                        var path = Server.MapPath(GetPhotoPath(item));
                        // Album links and the file on disk are removed only when the database
                        // delete reports at least one row. A missing file on disk is skipped
                        // silently.
                        if (item.Delete() > 0)
                        {
                            NorteNor_PhotoAlbums_AlbumPhoto.DeleteByPhotoID(item.ID);
                            if (File.Exists(path))
                            {
                                File.Delete(path);
                            }
                            mTips.LoadMessage("DeleteMediaLibrarySuccess", EnumTips.Success, this,item.FileName);
                        }
                        else
                        {
                            mTips.LoadMessage("DeleteMediaLibraryError", EnumTips.Error, this,item.FileName);
                        }
                        // Rebinds in place so the grid and the per-type counts reflect the
                        // deletion without a redirect.
                        BindDataList();
                    }
                }
            }
            catch (Exception exc)    //模块失败时给出提示
            {
                ProcessModuleLoadException(exc);
            }
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // The trimmed text is URL-encoded so that it is stored in CurrentUrl as a query
                // value. The redirect then performs the search on the next request.
                Search_Title = HttpUtility.UrlEncode(txtSearch.Text.Trim());
                Response.Redirect(CurrentUrl,false);
            }
            catch (Exception exc)    //模块失败时给出提示
            {
                ProcessModuleLoadException(exc);
            }
        }

        /// <summary>
        /// 批量操作事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                var op_type = WebHelper.GetIntParam(Request, ddlStatus.UniqueID, -1);
                // Any selected value of 0 or more runs the deletion below for every checked row. A
                // negative or missing value does nothing.
                if (op_type >= 0)
                {
                    var idss = WebHelper.GetStringParam(Request, "Checkbox", "");
                    // Values that do not parse as integers, including the empty string when
                    // nothing is checked, are skipped by the TryParse below.
                    string[] ids = idss.Split(',');
                    int photoId = 0;
                    mTips.IsPostBack = true;
                    for (int i = 0; i < ids.Length; i++)
                    {
                        if (int.TryParse(ids[i], out photoId))
                        {
                            // Each ID gets the same scope check and delete sequence as
                            // btnRemove_Click, with one success or error tip per file.
                            var item = NorteNor_PhotoAlbums_Photo.FindByKeyForEdit(photoId);
                            if (item != null && item.ID > 0 && IsInLibraryScope(item.ID))
                            {
                                var path = Server.MapPath(GetPhotoPath(item));
                                if (item.Delete() > 0)
                                {
                                    NorteNor_PhotoAlbums_AlbumPhoto.DeleteByPhotoID(item.ID);
                                    if (File.Exists(path))
                                    {
                                        File.Delete(path);
                                    }
                                    mTips.LoadMessage("DeleteMediaLibrarySuccess", EnumTips.Success, this, item.FileName);
                                }
                                else
                                {
                                    mTips.LoadMessage("DeleteMediaLibraryError", EnumTips.Error, this,item.FileName);
                                }
                            }
                        }
                    }
                    // Rebinds once after the whole batch rather than after each file.
                    BindDataList();
                }
            }
            catch (Exception exc)    //模块失败时给出提示
            {
                ProcessModuleLoadException(exc);
            }
        }
    }
    #endregion
}
