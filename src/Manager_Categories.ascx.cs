/*
 * Manages one DotNetNuke module's photo album categories on a single page. It has an edit form for
 * one category, chosen by the CategoryID query value, and a grid of the module's categories with
 * search, sorting, up/down reordering and bulk delete. Filter and sort state comes from
 * query-string fields read when the control is built. Handlers that change that state rebuild the
 * address through CurrentUrl and redirect instead of rebinding. On the first request Page_Load
 * fills the form before the list, so BindDataList selects the parent again once ddlParent has
 * items. After each successful delete, MoveChildrenToParent is called with the deleted record.
 */
using System;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using DotNetNuke;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Security;
using DotNetNuke.Security.Permissions;
using NorteNor.Modules.PhotoAlbums.WebControls;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorteNor.Modules.PhotoAlbums
{

	public class Manager_Categories : basePortalModule
    {
        protected TextBox txtName;
        protected CustDropDownList ddlParent;
        protected TextBox txtFriendlyUrl;
        protected TextBox txtContentText;
        protected Button cmdUpdate;
        protected Button cmdCancel;
        protected Button cmdDelete;
        protected TextBox txtSearch;
        protected LinkButton btnSearch;
        protected DropDownList ddlStatus;
        protected Button btnApply;
        protected Label lblRecordCount;
        protected GridView gvArticleList;

        /// <summary>
        /// These fields are read from the current request when the control instance is created, so
        /// every request rebinds from its own query string; CategoryID 0 puts the form in
        /// new-category mode.
        /// </summary>
        int CategoryID = WebHelper.GetIntParam(HttpContext.Current.Request, "CategoryID", 0);
        public int PageIndex = WebHelper.GetIntParam(HttpContext.Current.Request, "PageIndex", 1);
        /// <summary>
        /// -1 means no status filter; CurrentUrl writes Status back only when it is 0 or higher.
        /// </summary>
        public int ArticleStatus = WebHelper.GetIntParam(HttpContext.Current.Request, "Status", -1);
        public string Search_Title = WebHelper.GetStringParam(HttpContext.Current.Request, "SearchText", "");
        /// <summary>
        /// Defaults to the "Sort" column in ascending order when the query string carries no sort_f
        /// or sort_t.
        /// </summary>
        public string Orderfld = WebHelper.GetStringParam(HttpContext.Current.Request, "sort_f", "Sort");
        public int OrderType = WebHelper.GetIntParam(HttpContext.Current.Request, "sort_t", (int)EnumOrderType.Asc);
        
        private MessageTips mTips = new MessageTips();

        /// <summary>
        /// RecordPages 描述
        ///     定义记录总页数属性
        /// </summary>
        public int RecordPages { get; set; }
        /// <summary>
        /// Rebuilds the Categories address with the current filter and sort state. sort_t is
        /// written only for descending because ascending is the default read back on the next
        /// request. For example, Orderfld "Name", Desc and search "a" gives Status omitted,
        /// sort_f=Name, the Desc sort_t value and SearchText=a.
        /// </summary>
        public string CurrentUrl
        {
            get
            {
                List<string> urlParam = new List<string>();
                if (ArticleStatus >= 0)
                {
                    urlParam.Add(string.Format("Status={0}", ArticleStatus));
                }
                if (!string.IsNullOrEmpty(Orderfld))
                {
                    urlParam.Add(string.Format("sort_f={0}", Orderfld));
                }
                if (OrderType == (int)EnumOrderType.Desc)
                {
                    urlParam.Add(string.Format("sort_t={0}", OrderType));
                }
                if (!string.IsNullOrEmpty(Search_Title))
                {
                    // Search_Title is written as stored; btnSearch_Click URL-encodes it before
                    // storing and BindSearch decodes it on the way back.
                    urlParam.Add(string.Format("SearchText={0}", Search_Title));
                }
                return xUrl("", "", "Categories", urlParam.ToArray());
            }
        }
        /// <summary>
        /// BindSearch 描述
        ///     绑定搜索条件数据
        /// </summary>
        private List<SearchParam> BindSearch()
        {
            //查询参数
            List<SearchParam> where = new List<SearchParam>();
            where.Add(new SearchParam("ModuleId", this.ModuleId, SearchType.Equal));

            // Results are always limited to this module; a Like filter on Name is added only when
            // search text exists. The search box is refilled with the decoded term so it still
            // shows after the redirect.
            if (!string.IsNullOrEmpty(Search_Title))
            {
                txtSearch.Text = HttpUtility.UrlDecode(Search_Title);
                where.Add(new SearchParam("Name", HttpUtility.UrlDecode(Search_Title), SearchType.Like));
            }
            
            return where;
        }
        /// <summary>
        /// Loads the module's categories with the current sort and search, fills the record count
        /// label, the grid and the parent drop-down.
        /// </summary>
        private void BindDataList()
        {
            //查询参数
            QueryParam qParam = new QueryParam();
            qParam.Orderfld = Orderfld;
            qParam.OrderType = OrderType;
            int totalRecords = 0;
            qParam.Where = BindSearch();
            // FindAll returns the matching rows and passes the total match count out through
            // totalRecords.
            List<NorteNor_PhotoAlbums_Categorys> list = Entity<NorteNor_PhotoAlbums_Categorys>.FindAll(qParam, out totalRecords);
            qParam.RecordCount = totalRecords;
            // RecordPages is read from qParam.Pages only after RecordCount has been set on it.
            RecordPages = qParam.Pages;
            // Placeholders are total, Items text, pages, Pages text in that order, e.g. "12 Items
            // / 2 Pages".
            lblRecordCount.Text = string.Format("{0} {2} / {1} {3}", totalRecords, RecordPages, ViewResourceText("Title_Items", "Items"), ViewResourceText("Title_Pages", "Pages"));
            if (list != null && list.Count > 0)
            {
                // Without a search, rows are rearranged into tree order by SortList. With a search
                // the raw matches are shown, because SortList starts from ParentID 0 and would
                // drop any match whose parent was filtered out.
                gvArticleList.DataSource = string.IsNullOrEmpty(Search_Title) ? SortList(list, 0, 0) : list;
                //加载下拉列表菜单
                CategoryDropDownTree ddTree = new CategoryDropDownTree();
                // The parent drop-down is filled only when the module has at least one category;
                // an empty list leaves it unbound here.
                ddTree.DropDownTree.BindToDropDownList(ddlParent, list);
                NorteNor_PhotoAlbums_Categorys category = NorteNor_PhotoAlbums_Categorys.FindByKeyForEdit(CategoryID);
                // Reselects the edited category's parent now that the items exist, since
                // BindDataItem ran before the drop-down was bound.
                WebHelper.SelectedListByValue(ddlParent, category.ParentID);
            }
            // Bound even when the list is empty, so the grid renders with no rows.
            gvArticleList.DataBind();
        }

        /// <summary>
        /// Builds a depth-first order starting from children of ParentID and storing each item's
        /// depth. Example: A(ID 1, parent 0), B(ID 2, parent 1), C(ID 3, parent 0) gives A at level
        /// 0, B at 1, C at 0. Siblings keep their input order, and items whose parent chain never
        /// reaches the starting ParentID are left out.
        /// </summary>
        public List<NorteNor_PhotoAlbums_Categorys> SortList(List<NorteNor_PhotoAlbums_Categorys> list, int ParentID, int Level)
        {
            List<NorteNor_PhotoAlbums_Categorys> _list = new List<NorteNor_PhotoAlbums_Categorys>();
            List<NorteNor_PhotoAlbums_Categorys> child = list.FindAll(r => r.ParentID == ParentID);
            foreach (NorteNor_PhotoAlbums_Categorys items in child)
            {
                // The depth stored here is what RowDataBound passes to Common.FillVacancy when
                // building the row's name.
                items.AdditionalPicture = Level;//缩进
                _list.Add(items);
                _list.AddRange(SortList(list, items.ID, Level + 1));
            }
            return _list;
        }
        /// <summary>
        /// Compares two categories by Sort with CaseInsensitiveComparer, in the shape List.Sort
        /// accepts as a Comparison.
        /// </summary>
        private int Compare(NorteNor_PhotoAlbums_Categorys info1, NorteNor_PhotoAlbums_Categorys info2)
        {
            int result;
            CaseInsensitiveComparer comparer = new CaseInsensitiveComparer();
            result = comparer.Compare(info1.Sort, info2.Sort);
            return result;
        }
        /// <summary>
        /// Fills the edit form from CategoryID: an existing category shows its values and the
        /// delete button, otherwise the fields are blanked for a new entry.
        /// </summary>
        private void BindDataItem()
        {
            if (CategoryID > 0)
            {
                cmdDelete.Visible = true;
                // The confirm prompt returns false when cancelled, which stops the button's
                // postback.
                cmdDelete.Attributes.Add("onClick", "javascript:return confirm('" + DotNetNuke.Services.Localization.Localization.GetString("DeleteItem") + "');");
                NorteNor_PhotoAlbums_Categorys category = NorteNor_PhotoAlbums_Categorys.FindByKeyForEdit(CategoryID);
                txtName.Text = category.Name;
                WebHelper.SelectedListByValue(ddlParent, category.ParentID);
                txtFriendlyUrl.Text = category.FriendlyUrl;
                txtContentText.Text = category.ContentText;
            }
            else
            {
                cmdDelete.Visible = false;

                txtName.Text = "";
                txtFriendlyUrl.Text = "";
                WebHelper.SelectedListByValue(ddlParent, 0);
                txtContentText.Text = "";
            }
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                }
            }
            catch (Exception exc)
            {
                DotNetNuke.Services.Exceptions.Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    // Runs only on the first request; postbacks keep control state, and the
                    // handlers rebind or redirect themselves.
                    BindDataItem();
                    BindDataList();
                    // Key code 13 is Enter, so pressing Enter in the search box triggers btnSearch
                    // instead of another button.
                    DotNetNuke.UI.Utilities.ClientAPI.RegisterKeyCapture(this.txtSearch, this.btnSearch, 13);
                }
            }
            catch (Exception exc)
            {
                DotNetNuke.Services.Exceptions.Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        /// <summary>
        /// Deletes a category from a grid row; CommandArgument holds the ID set in RowDataBound.
        /// The condition short-circuits, so Delete is never called for ID 0 or another module's
        /// category. The list is rebound in place so the message appears on this response.
        /// </summary>
        protected void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                LinkButton b = (LinkButton)sender;
                NorteNor_PhotoAlbums_Categorys category = Entity<NorteNor_PhotoAlbums_Categorys>.FindByKeyForEdit(b.CommandArgument);
                mTips.IsPostBack = true;
                if (category.ID > 0 && category.ModuleId == this.ModuleId && category.Delete() > 0)
                {
                    NorteNor_PhotoAlbums_Categorys.MoveChildrenToParent(category);
                    this.mTips.LoadMessage("DeleteCategorySuccess", EnumTips.Success, this, category.Name);
                }
                else
                {
                    this.mTips.LoadMessage("DeleteCategoryError", EnumTips.Success, this, category.Name);
                }
                BindDataList();
            }
            catch (Exception exc) //Module failed to load
            {
                ProcessModuleLoadException(exc);
            }
        }

        /// <summary>
        /// Deletes the category open in the form, then redirects to the plain Categories address,
        /// which has no CategoryID and so reopens the form empty.
        /// </summary>
        protected void cmdDeleteCategory_Click(object sender, EventArgs e)
        {
            try
            {
                NorteNor_PhotoAlbums_Categorys category = NorteNor_PhotoAlbums_Categorys.FindByKeyForEdit(CategoryID);
                if (category.ID > 0 && category.ModuleId == this.ModuleId && category.Delete() > 0)
                {
                    NorteNor_PhotoAlbums_Categorys.MoveChildrenToParent(category);
                    this.mTips.LoadMessage("DeleteCategorySuccess", EnumTips.Success, this, category.Name);
                }
                else
                {
                    this.mTips.LoadMessage("DeleteCategoryError", EnumTips.Success, this, category.Name);
                }

                // Passing false lets the response continue instead of throwing
                // ThreadAbortException, which the catch below would otherwise receive.
                Response.Redirect(xUrl("Categories"), false);
            }
            catch (Exception exc) //Module failed to load
            {
                ProcessModuleLoadException(exc);
            }
        }
        protected void cmdUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                // One handler serves both edit and create: the entity loaded for CategoryID is
                // updated when its ID is above 0 and inserted otherwise.
                NorteNor_PhotoAlbums_Categorys category = NorteNor_PhotoAlbums_Categorys.FindByKeyForEdit(CategoryID);
                category.ContentText = txtContentText.Text;
                category.Name = txtName.Text;
                // ParentID is taken from the value of the drop-down item selected when posting.
                category.ParentID = Convert.ToInt32(ddlParent.Items[ddlParent.SelectedIndex].Value);
                category.FriendlyUrl = txtFriendlyUrl.Text;
                category.LastIP = WebHelper.UserHost;
                category.LastTime = xUserTime.DateTimeNow;
                category.LastUser = this.UserId;
                // Clears the depth that SortList writes into this field for display before the
                // record is saved.
                category.AdditionalPicture = 0;
                if (category.ID > 0)
                {

                }
                else
                {

                    
                    //还没有设置排序前加入新分类需设置排序值
                    category.Sort = NorteNor_PhotoAlbums_Categorys.FindMaxSort(this.ModuleId) + 1;
                    // A new category starts with zero child and article counts and is tied to this
                    // module and portal.
                    category.ChildCount = 0;
                    category.ArticleCount = 0;
                    category.ModuleId = this.ModuleId;
                    category.PortalId = this.PortalId;
                    // A blank friendly URL is generated from the name, and only for new
                    // categories.
                    if (string.IsNullOrEmpty(category.FriendlyUrl))
                    {
                        category.FriendlyUrl = Common.CreateFriendlySlugTitle(category.Name);
                    }
                }
                int modifed = 0;
                if (category.ID > 0)
                {
                    // An existing category from another module is not updated, so modifed stays 0
                    // and the error message is shown.
                    if (category.ModuleId == this.ModuleId) modifed = category.Update();
                }
                else modifed = category.Insert();
                if (modifed > 0)
                {
                    this.mTips.LoadMessage("SaveCategorySuccess", EnumTips.Success, this, category.Name);
                }
                else
                {
                    this.mTips.LoadMessage("SaveCategoryError", EnumTips.Success, this, category.Name);
                }

                Response.Redirect(xUrl("Categories"), false);
            }
            catch (Exception exc) //Module failed to load
            {
                ProcessModuleLoadException(exc);
            }
        }
        protected void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Leaves the form by redirecting to the plain Categories address.
                Response.Redirect(xUrl("Categories"), false);
            }
            catch (Exception exc) //Module failed to load
            {
                ProcessModuleLoadException(exc);
            }
        }

        /// <summary>
        /// lbSort_Click 描述
        ///     设置栏目排序处理事件
        /// </summary>
        protected void lbSort_Click(object sender, EventArgs e)
        {
            // The up/down buttons carry the category ID in CommandArgument. A ToolTip of exactly
            // "up" moves it up; any other value moves it down. The list is rebound so the new
            // order shows at once.
            LinkButton btn = (LinkButton)sender;
            if (btn != null)
            {
                NorteNor_PhotoAlbums_Categorys category = Entity<NorteNor_PhotoAlbums_Categorys>.FindByKeyForEdit(btn.CommandArgument);
                mTips.IsPostBack = true;
                if (btn.ToolTip == "up")
                {
                    //上移
                    NorteNor_PhotoAlbums_Categorys.MoveField(category, EnumMoveType.Up, ModuleId);
                    this.mTips.LoadMessage("UpMoveGroupSuccess", EnumTips.Success, this, "");
                }
                else
                {
                    //下移
                    NorteNor_PhotoAlbums_Categorys.MoveField(category, EnumMoveType.Down, ModuleId);
                    this.mTips.LoadMessage("DownMoveGroupSuccess", EnumTips.Success, this, "");
                }
                BindDataList();
            }
        }

        /// <summary>
        /// gvArticleList_RowCreated 描述
        ///     创建gvNewsList列表行事件
        /// </summary>
        protected void gvArticleList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Inserts a checkbox cell at position 0 of every row. The header gets a select-all box
            // calling SelectAll(). Every other row gets a box named Checkbox holding the row's ID,
            // and btnApply_Click reads the checked boxes from the posted Checkbox value.
            int ID = 0;
            if (e.Row.RowType == DataControlRowType.Header)
            {
                //加入checkbox
                TableCell tc = new TableCell();
                tc.Width = Unit.Pixel(5);
                tc.Text = "<label> <input id='CheckboxAll' value='0' type='checkbox' class='input_text' onclick='SelectAll()'/></label>";
                e.Row.Cells.AddAt(0, tc);
                foreach (TableCell cell in e.Row.Cells)
                {
                    if (cell.Controls.Count > 0 && cell.Controls[0] is LinkButton)
                    {
                        string fld = ((LinkButton)cell.Controls[0]).CommandArgument;
                        if (fld == Orderfld)
                        {
                            LinkButton btnSort = (LinkButton)cell.Controls[0];
                            // Only the header of the current sort column gets an icon: "Title"
                            // uses the alpha icons, any other field the amount icons, e.g. Sort
                            // ascending gives "fa fa-sort-amount-asc".
                            btnSort.Text += string.Format("<i class=\"fa {0}{1}\"></i>", Orderfld == "Title" ? "fa-sort-alpha-" : "fa-sort-amount-", OrderType == (int)EnumOrderType.Asc ? "asc" : "desc");
                        }
                    }
                }
            }
            else
            {
                ID = Convert.ToInt32(DataBinder.Eval(e.Row.DataItem, "ID"));
                //加入checkbox
                TableCell tc = new TableCell();
                tc.Width = Unit.Pixel(5);
                tc.Text = string.Format("<label> <input name='Checkbox' id='Checkbox' value='{0}' type='checkbox' type-item=\"true\" class=\"input_text\" /></label>", ID);
                e.Row.Cells.AddAt(0, tc);
            }
        }

        /// <summary>
        /// gvArticleList_RowDataBound 描述
        ///     编辑gvArticleList列表数据绑定事件
        /// </summary>
        protected void gvArticleList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                NorteNor_PhotoAlbums_Categorys category = e.Row.DataItem as NorteNor_PhotoAlbums_Categorys;
                LinkButton btnSortTop = e.Row.FindControl("lbSortUp") as LinkButton;
                LinkButton btnSortDown = e.Row.FindControl("lbSortDown") as LinkButton;
                LinkButton btnSortTop2 = e.Row.FindControl("lbMobileSortUp") as LinkButton;
                LinkButton btnSortDown2 = e.Row.FindControl("lbMobileSortDown") as LinkButton;
                // Both the desktop and mobile up/down buttons carry the same category ID for
                // lbSort_Click.
                btnSortTop.CommandArgument = btnSortDown.CommandArgument = btnSortTop2.CommandArgument = btnSortDown2.CommandArgument = category.ID.ToString();
                //修改删除菜单
                HyperLink hlEdit = e.Row.FindControl("hlEdit") as HyperLink, hlMobileEdit = e.Row.FindControl("hlMobileEdit") as HyperLink;
                // Edit links reopen this page with CategoryID, which the field initializer reads
                // to load the form.
                hlMobileEdit.NavigateUrl = hlEdit.NavigateUrl = xUrl("CategoryID", category.ID.ToString(), "Categories");
                LinkButton btnRemove = e.Row.FindControl("btnRemove") as LinkButton, btnRemovem = e.Row.FindControl("btnMobileRemove") as LinkButton;
                btnRemovem.CommandArgument = btnRemove.CommandArgument = category.ID.ToString();
                btnRemove.Attributes.Add("onClick", "javascript:return confirm('" + DotNetNuke.Services.Localization.Localization.GetString("DeleteItem") + "');");
                btnRemovem.Attributes.Add("onClick", "javascript:return confirm('" + DotNetNuke.Services.Localization.Localization.GetString("DeleteItem") + "');");
                HyperLink hlCategorie = e.Row.FindControl("hlCategorie") as HyperLink;
                // The depth that SortList stored in AdditionalPicture is passed with "-" to
                // Common.FillVacancy, and the category name follows.
                hlCategorie.Text = Common.FillVacancy("", category.AdditionalPicture, "-") + category.Name;
                hlCategorie.NavigateUrl = new TemplateFormat(this).GoUrl(category);
            }
        }

        /// <summary>
        /// gvArticleList_Sorting 描述
        ///     gvArticleList排序事件
        /// </summary>
        protected void gvArticleList_Sorting(object sender, GridViewSortEventArgs e)
        {

            // Clicking the current sort column toggles its direction, while a different column
            // keeps the current direction. For example, Sort Asc clicked on Sort becomes Desc;
            // clicking Name then gives Name Desc.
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
            // The single-argument Redirect ends the response, so the grid is rebuilt from the new
            // query string.
            Response.Redirect(CurrentUrl);

        }
        /// <summary>
        /// btnApply_Click 描述
        ///     批量删除选中分类处理事件
        /// </summary>
        protected void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads the posted value of ddlStatus directly from the request; a missing or
                // negative value means no action.
                int status = WebHelper.GetIntParam(Request, ddlStatus.UniqueID, -1);
                if (status >= 0)
                {
                    string sids = WebHelper.GetStringParam(Request, "Checkbox", "");
                    // The checked boxes arrive as one comma-separated value. Entries that fail
                    // TryParse, including an empty string, are skipped.
                    string[] ids = sids.Split(',');
                    int id = 0;
                    for (int i = 0; i < ids.Length; i++)
                    {
                        if (int.TryParse(ids[i], out id))
                        {
                            NorteNor_PhotoAlbums_Categorys category = NorteNor_PhotoAlbums_Categorys.FindByKeyForEdit(id);
                            // Each posted ID is checked again for existence and module ownership
                            // before Delete is called.
                            if (category != null && category.ID > 0 && category.ModuleId == this.ModuleId)
                            {
                                mTips.IsPostBack = true;
                                if (category.Delete() > 0)
                                {
                                    NorteNor_PhotoAlbums_Categorys.MoveChildrenToParent(category);
                                }
                                else
                                {
                                }
                            }
                        }
                    }
                    // The list is rebound once, after all checked categories are processed.
                    BindDataList();
                }
            }
            catch (Exception ex)
            {
                ProcessModuleLoadException(ex); //显示错误信息
            }
        }
        //search
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // The trimmed term is URL-encoded before going into the address; BindSearch
                // decodes it on the next request.
                Search_Title = HttpUtility.UrlEncode(txtSearch.Text.Trim());
                Response.Redirect(CurrentUrl, false);
            }
            catch (Exception ex)
            {
                ProcessModuleLoadException(ex); //显示错误信息
            }
        }
    }
}
