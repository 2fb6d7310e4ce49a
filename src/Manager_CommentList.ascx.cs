/*
 * Renders the photo album module's comment moderation list: a paged, sortable, searchable grid of
 * comments with per-status filter buttons, single delete and bulk status changes. All list state
 * (status filter, page, sort field and direction, search text) lives in the query string and is
 * read into public fields when the control is created. Sorting and searching change those fields
 * and redirect to CurrentUrl rather than rebinding in place, while deletes and bulk applies rebind
 * through BindDataList, which takes its where-conditions from BindSearch. Users who are neither
 * IsAdministrator nor IsAdmin see only comments on albums they created, both in the grid and in
 * the status counts.
 */
namespace NorteNor.Modules.PhotoAlbums
{
    using DotNetNuke.Entities.Portals;
    using DotNetNuke.Entities.Modules.Actions;
    using DotNetNuke.Services.Localization;
    using DotNetNuke.Entities.Modules;
    using DotNetNuke.Services.Exceptions;
    using DotNetNuke.UI.Utilities;

    using System;
    using System.Data;
    using System.Linq;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Collections.Generic;
    using System.Text;

    public partial class Manager_CommentList : basePortalModule
    {
        /// <summary>
        /// Total page count from the last BindDataList call; it stays 0 until that runs.
        /// </summary>
        public int RecordPages { get; set; }
        /// <summary>
        /// Rebuilds the list URL from the current state so the sort and search handlers can
        /// redirect to it. Status is always included and sort_f only when a field is set. sort_t is
        /// added only when ascending, because a missing sort_t reads back as Desc. PageIndex is
        /// never added, so following this URL starts again at page 1. Search_Title goes in as
        /// stored, which after btnSearch_Click is already URL-encoded.
        /// </summary>
        public string CurrentUrl
        {
            get
            {
                List<string> listParams = new List<string>();
                listParams.Add(String.Format("Status={0}", CommentStatus));

                if (!String.IsNullOrEmpty(Orderfld))
                {
                    listParams.Add(String.Format("sort_f={0}", Orderfld));
                }
                if (OrderType == (int)EnumOrderType.Asc)
                {
                    listParams.Add(String.Format("sort_t={0}", OrderType));
                }

                if (!String.IsNullOrEmpty(Search_Title))
                {
                    listParams.Add(String.Format("SearchText={0}", Search_Title));
                }


                return xUrl("", "", "Comments", listParams.ToArray());
            }
        }

        /// <summary>
        /// Handlers set IsPostBack on this helper before calling LoadMessage.
        /// </summary>
        private MessageTips mTips = new MessageTips();
        /// <summary>
        /// These initializers read the query string each time the control is constructed, so every
        /// request, postbacks included, starts from the URL's state. Defaults are page 1, Approved
        /// status, no search text, no sort field (BindDataList then uses ID) and descending order.
        /// A Status of -1 means all statuses.
        /// </summary>
        public int PageIndex = WebHelper.GetIntParam(System.Web.HttpContext.Current.Request, "PageIndex", 1);
        public int CommentStatus = WebHelper.GetIntParam(System.Web.HttpContext.Current.Request, "Status", (int)EnumCommentStatus.Approved);
        public string Search_Title = WebHelper.GetStringParam(System.Web.HttpContext.Current.Request, "SearchText", "");
        public string Orderfld = WebHelper.GetStringParam(System.Web.HttpContext.Current.Request, "sort_f", "");
        public int OrderType = WebHelper.GetIntParam(System.Web.HttpContext.Current.Request, "sort_t", (int)EnumOrderType.Desc);


        #region private
        /// <summary>
        /// Loads one page of comments matching BindSearch into the grid, then refreshes the item
        /// and page count label and the count shown on each status button.
        /// </summary>
        private void BindDataList()
        {
            QueryParam qp = new QueryParam();
            qp.OrderType = OrderType;
            if (!String.IsNullOrEmpty(Orderfld)) {
                qp.Orderfld = Orderfld;
            } else
            {
                // With no sort field the list falls back to ID order, in the direction given by
                // OrderType (descending by default).
                qp.Orderfld = "ID";
            }
            
            int recordCount = 0;
            qp.PageSize = ManagerPageSize;
            qp.PageIndex = PageIndex;
            qp.Where = BindSearch();
            // FindAll returns only the requested page and reports the full match count through
            // recordCount.
            var list = NorteNor_PhotoAlbums_Comments.FindAll(qp, out recordCount);
            // RecordCount is set before Pages is read, so the page count can be taken from the
            // total.
            qp.RecordCount = recordCount;
            RecordPages = qp.Pages;

            // Placeholder 2 comes before 1. For example, 42 matches over 3 pages reads "42 Items /
            // 3 Pages" with the default resource texts.
            lblRecordCount.Text = String.Format("{0} {2} / {1} {3}", recordCount, RecordPages, ViewResourceText("Title_Items", "Items"), ViewResourceText("Title_Pages", "Pages"));

            // This is the same role rule as in BindSearch, so the button counts match what the
            // grid may show.
            bool onlyOwnAlbums = (!IsAdministrator && !IsAdmin);

            // The counts ignore the search text and the current status filter; -1 asks for every
            // status.
            hlAllComments.Text = String.Format("{1} ({0})", NorteNor_PhotoAlbums_Comments.FindCountByStatus(ModuleId, -1, onlyOwnAlbums, UserId), ViewResourceText("hlAllComments", "All"));
            hlApprovedComment.Text = String.Format("{1} ({0})", NorteNor_PhotoAlbums_Comments.FindCountByStatus(ModuleId, (int)EnumCommentStatus.Approved, onlyOwnAlbums, UserId), ViewResourceText("hlApprovedComment", "Approved"));
            hlPendingComment.Text = String.Format("{1} ({0})", NorteNor_PhotoAlbums_Comments.FindCountByStatus(ModuleId, (int)EnumCommentStatus.Pending, onlyOwnAlbums, UserId), ViewResourceText("hlPendingComment", "Pending"));
            hlSpamComment.Text = String.Format("{1} ({0})", NorteNor_PhotoAlbums_Comments.FindCountByStatus(ModuleId, (int)EnumCommentStatus.Spam, onlyOwnAlbums, UserId), ViewResourceText("hlSpamComment", "Spam"));

            gvCommentList.DataSource = list;
            gvCommentList.DataBind();

            this.BindGridViewEmpty<NorteNor_PhotoAlbums_Comments>(gvCommentList, new NorteNor_PhotoAlbums_Comments());
        }

        /// <summary>
        /// Points each status button at the list URL with its Status value and marks the button
        /// matching CommentStatus as active.
        /// </summary>
        private void BindPageItem()
        {
            hlAllComments.NavigateUrl = xUrl("Status", (-1).ToString(), "Comments");
            hlApprovedComment.NavigateUrl = xUrl("Status", ((int)EnumCommentStatus.Approved).ToString(), "Comments");
            hlPendingComment.NavigateUrl = xUrl("Status", ((int)EnumCommentStatus.Pending).ToString(), "Comments");
            hlSpamComment.NavigateUrl = xUrl("Status", ((int)EnumCommentStatus.Spam).ToString(), "Comments");

            switch(CommentStatus)
            {
                case -1:
                    hlAllComments.CssClass = "btn btn-default active";
                    break;
                case (int)EnumCommentStatus.Approved:
                    hlApprovedComment.CssClass = "btn btn-default active";
                    break;
                case (int)EnumCommentStatus.Pending:
                    hlPendingComment.CssClass = "btn btn-default active";
                    break;
                case (int)EnumCommentStatus.Spam:
                    hlSpamComment.CssClass = "btn btn-default active";
                    break;
                // Any status value without its own button highlights Approved, the default filter.
                default:
                    hlApprovedComment.CssClass = "btn btn-default active";
                    break;

            }

            // Its visibility is set separately in Page_Load.
            hlLinkCommentSettings.NavigateUrl = xUrl("CommentSettings");
        }
        /// <summary>
        /// Builds the where-conditions used by BindDataList. Module scope is always applied, and
        /// the rest depend on role, status and search text.
        /// </summary>
        private List<SearchParam> BindSearch()
        {
            List<SearchParam> list = new List<SearchParam>();

            list.Add(new SearchParam("ModuleId", ModuleId, SearchType.Equal));

            if (!IsAdministrator && !IsAdmin)
            {
                // Non-admins are limited to comments whose AlbumID is in this module's albums that
                // they created. The limit is written as a subquery and passed to an In condition.
                string strSql = String.Format("select ID from {0} where CreateUser = {1} and ModuleId ={2}", Entity<NorteNor_PhotoAlbums_Album>.Meta.TableName, UserId, ModuleId);
                list.Add(new SearchParam("AlbumID", strSql, SearchType.In));
            }

            // A negative status, such as -1 from the All button, adds no status condition, so
            // every status is listed.
            if (CommentStatus >= 0)
            {
                list.Add(new SearchParam("Status", CommentStatus, SearchType.Equal));
            }
            
            //搜索
            if (!String.IsNullOrEmpty(Search_Title))
            {
                // Search_Title arrives URL-encoded from btnSearch_Click. Decoding it refills the
                // search box with readable text and gives the Like match on ContentText its plain
                // form.
                txtSearch.Text = System.Web.HttpUtility.UrlDecode(Search_Title);
                list.Add(new SearchParam("ContentText", System.Web.HttpUtility.UrlDecode(Search_Title), SearchType.Like));
            }

            return list;
        }
        #endregion

        #region UI event
        /// <summary>
        /// Binds only on the first request. On postbacks the grid comes from view state, and
        /// handlers that change data rebind it themselves.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    BindDataList();
                    BindPageItem();

                    // Only IsAdministrator, not IsAdmin, shows the settings link.
                    hlLinkCommentSettings.Visible = IsAdministrator;

                    //按 VK_ENTER 跳转到搜索按钮。
                    DotNetNuke.UI.Utilities.ClientAPI.RegisterKeyCapture(txtSearch, btnSearch, 13);
                }
            }
            catch (Exception exc) 
            {
                ProcessModuleLoadException(exc);
            }
        }



        /// <summary>
        /// Prepends a checkbox cell to every row as it is created, so all later cell indexes are
        /// shifted by one, including those used in RowDataBound. The header gets a select-all box
        /// whose onclick calls SelectAll(), plus the sort icon.
        /// </summary>
        protected void gvCommentList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            int ID = 0;
            if (e.Row.RowType == DataControlRowType.Header)
            {
                TableCell tc = new TableCell();
                tc.Width = Unit.Pixel(5);
                tc.Text = "<label> <input id='CheckboxAll' value='0' type='checkbox' class='input_text' onclick='SelectAll()'/></label>";
                e.Row.Cells.AddAt(0, tc);

                foreach (TableCell cell in e.Row.Cells)
                {
                    // Sortable headers hold a LinkButton whose CommandArgument is the sort
                    // expression; only the one equal to Orderfld gets an icon.
                    if (cell.Controls.Count > 0 && cell.Controls[0] is LinkButton)
                    {
                        string strCommandArgument = ((LinkButton)cell.Controls[0]).CommandArgument;
                        if (strCommandArgument == Orderfld)
                        {
                           LinkButton lb = ((LinkButton)cell.Controls[0]);
                           // Title uses the alpha icon and other fields the amount icon, with the
                           // suffix taken from OrderType. For example, Title ascending gives
                           // fa-sort-alpha-asc.
                           lb.Text += String.Format("<i class=\"fa {0}{1}\"></i>",
                                Orderfld == "Title" ? "fa-sort-alpha-" : "fa-sort-amount-", 
                                OrderType == (int)EnumOrderType.Asc ? "asc" : "desc"
                            );
                        }
                    }

                }

            }
            else
            {

                // Every non-header row lands here, and the checkbox value is the comment ID. All
                // boxes share the name Checkbox, so the checked IDs post back as one comma-joined
                // field, which btnApply_Click reads.
                ID = Convert.ToInt32(DataBinder.Eval(e.Row.DataItem, "ID"));
                TableCell tc = new TableCell();
                tc.Width = Unit.Pixel(5);
                tc.Text = String.Format("<label> <input name='Checkbox' id='Checkbox' value='{0}' type='checkbox' type-item=\"true\" class=\"input_text\" /></label>", ID);
                e.Row.Cells.AddAt(0, tc);

            }
        }
        /// <summary>
        /// Fills each data row from its comment. It wires the desktop and mobile edit and remove
        /// controls to the comment ID and writes the display cells. Cells 2 to 4 count the checkbox
        /// cell inserted at index 0 by RowCreated.
        /// </summary>
        protected void gvCommentList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                NorteNor_PhotoAlbums_Comments modelRow = e.Row.DataItem as NorteNor_PhotoAlbums_Comments;
                // A row whose item is not a comment, or whose ID is 0, is left as bound.
                if (modelRow != null && modelRow.ID > 0)
                {
                    HyperLink hlEdit = e.Row.FindControl("hlEdit") as HyperLink;
                    HyperLink hlMobileEdit = e.Row.FindControl("hlMobileEdit") as HyperLink;
                    LinkButton linkRemove = e.Row.FindControl("btnRemove") as LinkButton;
                    LinkButton linkMobileRemove = e.Row.FindControl("btnMobileRemove") as LinkButton;

                    linkRemove.CommandArgument = linkMobileRemove.CommandArgument = modelRow.ID.ToString(); ;
                    // Cancelling the confirm prompt returns false, which stops the postback to
                    // btnRemove_Click.
                    linkRemove.Attributes.Add("onClick", "javascript:return confirm('" + Localization.GetString("DeleteItem") + "');");
                    linkMobileRemove.Attributes.Add("onClick", "javascript:return confirm('" + Localization.GetString("DeleteItem") + "');");

                    hlEdit.NavigateUrl = hlMobileEdit.NavigateUrl = xUrl("CommentID", modelRow.ID.ToString(), "Comment");

                    // User-entered fields are HTML-encoded before being written as cell or label
                    // text.
                    e.Row.Cells[2].Text = String.Format("{0}<br />{1}", System.Web.HttpUtility.HtmlEncode(modelRow.UserName), System.Web.HttpUtility.HtmlEncode(modelRow.Email));

                    e.Row.Cells[3].Text = modelRow.CreateTime.ToShortDateString();
                    e.Row.Cells[4].Text = EnumHelper.GetEnumTextVal(modelRow.Status, typeof(EnumCommentStatus));

                    Label lblContent = e.Row.FindControl("lblContent") as Label;
                    lblContent.Text = System.Web.HttpUtility.HtmlEncode(modelRow.ContentText);

                    HyperLink HLCommentTitle = e.Row.FindControl("HLCommentTitle") as HyperLink;
                    HLCommentTitle.Text = System.Web.HttpUtility.HtmlEncode(modelRow.Title);
                    HLCommentTitle.NavigateUrl = xUrl("ID", modelRow.AlbumID.ToString(), "Album");
                }
            }
        }
        /// <summary>
        /// Clicking the field already sorted flips the direction, while a different field keeps the
        /// current direction. For example, with Title descending, clicking Title gives Title
        /// ascending, and then clicking another field sorts that field ascending.
        /// </summary>
        protected void gvCommentList_Sorting(object sender, GridViewSortEventArgs e)
        {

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

            // The redirect carries the new sort in the query string, and the grid is rebuilt from
            // the URL on the next request instead of being rebound here.
            Response.Redirect(CurrentUrl, false);
        }

        /// <summary>
        /// Deletes the comment whose ID the clicked button carries in CommandArgument, then
        /// refreshes that album's comment count and the grid.
        /// </summary>
        protected void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                LinkButton linkRemove = (LinkButton)sender;
                if (linkRemove != null && !String.IsNullOrEmpty(linkRemove.CommandArgument))
                {
                    mTips.IsPostBack = true;

                    NorteNor_PhotoAlbums_Comments modelRemove = Entity<NorteNor_PhotoAlbums_Comments>.FindByKeyForEdit(linkRemove.CommandArgument);
                    if (modelRemove != null && modelRemove.ID > 0)
                    {
                        // Delete reports the affected rows; only a positive count is treated as
                        // success and triggers the count refresh.
                        if (modelRemove.Delete() > 0)
                        {
                            NorteNor_PhotoAlbums_Comments.UpdateAlbumCommentCount(modelRemove.AlbumID);
                            mTips.LoadMessage("DeleteCommentSuccess", EnumTips.Success, this, modelRemove.Title);
                        }
                        else
                        {
                            mTips.LoadMessage("DeleteCommentError", EnumTips.Success, this, modelRemove.Title);
                        }

                        // The rebind is needed because Page_Load does not bind on postback. The
                        // list keeps the filter, page and sort of the current URL's query string.
                        BindDataList();
                    }

                }
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }
        /// <summary>
        /// Stores the trimmed search text URL-encoded and redirects, so the search lands in the
        /// query string. An empty box drops SearchText and clears the search. Because CurrentUrl
        /// omits PageIndex, results start at page 1.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {

                Search_Title = System.Web.HttpUtility.UrlEncode(txtSearch.Text.Trim());

                Response.Redirect(CurrentUrl, false);
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }

        /// <summary>
        /// While anti-spam is on, tells the module's filter (the FilterServices row of its settings) of a
        /// comment approved (ham) or marked spam
        /// </summary>
        private void ReportToFilter(NorteNor_PhotoAlbums_Comments comment)
        {
            // The module setting holds the FilterServices row ID. The filter object is then
            // created by reflection from that row's DllName (assembly name) and ClassName.
            NorteNor_PhotoAlbums_FilterServices FilterItem = NorteNor_PhotoAlbums_FilterServices.FindByID(Convert.ToInt32(Settings["PhotoAlbums_FilterServices"]));
            // Nothing is reported unless the anti-spam setting is exactly "1" and the referenced
            // row exists with a positive ID.
            if (Convert.ToString(Settings["PhotoAlbums_EnabledAnti_spamServices"]) == "1" && FilterItem != null && FilterItem.ID > 0)
            {
                Filter.ICustomFilter filter = (Filter.ICustomFilter)Activator.CreateInstance(FilterItem.DllName, FilterItem.ClassName).Unwrap();
                filter.ModuleID = ModuleId;
                filter.Report(comment);
            }
        }

        /// <summary>
        /// Applies the status chosen in ddlStatus to every checked comment. ddlStatus is read
        /// straight from the posted form by its UniqueID, so a missing or negative value does
        /// nothing.
        /// </summary>
        protected void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                int ddlStatusValue = WebHelper.GetIntParam(Request, ddlStatus.UniqueID, -1);

                if (ddlStatusValue >= 0)
                {
                    string Checkbox = WebHelper.GetStringParam(Request, "Checkbox", "");
                    // Posted checkbox values are comma-joined IDs such as "12,15". With nothing
                    // checked the string is empty, and its single blank part fails TryParse, so no
                    // comment is touched.
                    string[] arrValueList = Checkbox.Split(',');
                    int tempValue = 0;

                    for (int i = 0; i < arrValueList.Length; i++)
                    {
                        if (int.TryParse(arrValueList[i], out tempValue))
                        {
                            NorteNor_PhotoAlbums_Comments modelEdit = NorteNor_PhotoAlbums_Comments.FindByKeyForEdit(tempValue);
                            // Comments that are not found, or are rejected by IsInCommentScope,
                            // are skipped without a message.
                            if (modelEdit != null && IsInCommentScope(modelEdit))
                            {
                                // The value 3 deletes the comment instead of storing it as a
                                // status.
                                if (ddlStatusValue == 3)
                                {
                                    modelEdit.Delete();
                                }
                                else
                                {
                                    modelEdit.Status = ddlStatusValue;

                                    modelEdit.Update();
                                    // Only moves to Approved or Spam are reported to the filter.
                                    if (ddlStatusValue == (int)EnumCommentStatus.Approved || ddlStatusValue == (int)EnumCommentStatus.Spam)
                                        ReportToFilter(modelEdit);
                                }
                                // The album's comment count is refreshed after either a delete or
                                // a status change.
                                NorteNor_PhotoAlbums_Comments.UpdateAlbumCommentCount(modelEdit.AlbumID);
                            }
                        }
                    }

                    // The success message names the applied status even when some IDs were
                    // skipped.
                    BindDataList();
                    mTips.IsPostBack = true;
                    mTips.LoadMessage("ApplyStatusSuccess", EnumTips.Success, this, EnumHelper.GetEnumTextVal(ddlStatusValue, typeof(EnumCommentStatus)));
                }
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }

        }
        #endregion


    }
}
