/*
 * Tag admin page: list state (page, status, search text, sort field and direction) is read from
 * the query string into fields when the control is built. BindDataList turns that state into a
 * paged query limited to this module, and BindDataItem fills the edit form when an ID parameter is
 * present. Sorting and searching change the fields and redirect to CurrentUrl, so the state always
 * travels in the URL. Add, edit and delete actions save through the tag entity and then either
 * rebind the grid or redirect back to the Tags view, and every grid row gets a leading checkbox
 * used by the batch delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using System.IO.Compression;
using System.Data.SqlClient;

using System.ComponentModel;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;



namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 标签列表-Ascx
    /// </summary>
    public partial class Manager_Tags : basePortalModule
    {
        MessageTips mTips = new MessageTips();
        public int RecordPages { get; set; }
        /// <summary>
        /// 当前详细URL
        /// </summary>
        public string CurrentUrl
        {
            // Rebuilds the list URL from the current field values and leaves out defaults: Status
            // only when not -1, and sort_t only when 0, since 1 is the value read back when it is
            // absent. E.g. Orderfld "Title", OrderType 0 and no search give sort_f=Title and
            // sort_t=0.
            get
            {
                var m_paras = new List<string>();
                //状态
                if (ArticleStatus >= 0)
                {
                    m_paras.Add(string.Format("Status={0}", ArticleStatus));
                }
                //排序字段
                if (!string.IsNullOrEmpty(Orderfld))
                {
                    m_paras.Add(string.Format("sort_f={0}", Orderfld));
                }
                //排序方式
                if (OrderType == (int)EnumOrderType.Asc)
                {
                    m_paras.Add(string.Format("sort_t={0}", OrderType));
                }
                if (!string.IsNullOrEmpty(this.Search_Title))
                {
                    // Search_Title is added as it stands; btnSearch_Click URL-encodes it first and
                    // BindSearch decodes it.
                    m_paras.Add(string.Format("SearchText={0}", this.Search_Title));
                }
                return xUrl("", "", "Tags", m_paras.ToArray());

            }
        }
        /// <summary>
        /// 搜索参数
        /// </summary>
        private List<SearchParam> BindSearch()
        {
            List<SearchParam> m_Wheres = new List<SearchParam>();
            //仅能看当前模块信息
            m_Wheres.Add(new SearchParam("ModuleId", ModuleId, SearchType.Equal));
            if (!string.IsNullOrEmpty(Search_Title))
            {
                // Refilling the box with the decoded text keeps the current search visible after
                // the redirect.
                txtSearch.Text = HttpUtility.UrlDecode(Search_Title);
                m_Wheres.Add(new SearchParam("ContentText", HttpUtility.UrlDecode(Search_Title), SearchType.Like));
            }
            return m_Wheres;
        }
        /// <summary>
        /// 绑定标签列表
        /// </summary>
        private void BindDataList()
        {


            QueryParam _Param = new QueryParam();
            // Page size is fixed at 10; PageIndex comes from the query string and defaults to 1.
            _Param.PageSize = 10;
            _Param.PageIndex = this.PageIndex;
            _Param.Orderfld = Orderfld;
            _Param.OrderType = OrderType;
            int RecordCount = 0;
            _Param.Where = BindSearch();

            List<NorteNor_PhotoAlbums_Tags> lists = NorteNor_PhotoAlbums_Tags.FindAll(_Param, out RecordCount);
            // RecordCount is copied onto the query before Pages is read from it.
            _Param.RecordCount = RecordCount;
            this.RecordPages = _Param.Pages;
            // Arguments go count, pages, then the two labels, so 23 records in 3 pages with the
            // default texts read "23 Items / 3 Pages".
            this.lblRecordCount.Text = string.Format("{0} {2} / {1} {3}", RecordCount, this.RecordPages, ViewResourceText("Title_Items", "Items"),ViewResourceText("Title_Pages", "Pages"));
            this.gvArticleList.DataSource = lists;
            this.gvArticleList.DataBind();
        }
        /// <summary>
        /// These initializers read the current request when the control is created, so each request
        /// starts from its own query string; an ID above 0 puts the form in edit mode.
        /// </summary>
        int TagID = WebHelper.GetIntParam(HttpContext.Current.Request, "ID", 0);
        //状态 默认全部
        public int PageIndex = WebHelper.GetIntParam(HttpContext.Current.Request, "PageIndex", 1);
        /// <summary>
        /// -1 means no status filter and keeps Status out of CurrentUrl.
        /// </summary>
        public int ArticleStatus = WebHelper.GetIntParam(HttpContext.Current.Request, "Status", -1);
        //搜索的文章名称
        public string Search_Title = WebHelper.GetStringParam(HttpContext.Current.Request, "SearchText", "");
        //排序字段
        public string Orderfld = WebHelper.GetStringParam(HttpContext.Current.Request, "sort_f", "");
        //排序方式0升序1降序
        public int OrderType = WebHelper.GetIntParam(HttpContext.Current.Request, "sort_t", (int)EnumOrderType.Desc);


        /// <summary>
        /// 绑定内容
        /// </summary>
        private void BindDataItem()
        {
            // With an ID the tag is loaded into the form and the delete button is shown; otherwise
            // the form is cleared for a new tag and delete is hidden.
            if (TagID > 0)
            {
                this.cmdDelete.Visible = true;
                // The browser confirm returns false on cancel, which stops the postback.
                this.cmdDelete.Attributes.Add("onClick", "javascript:return confirm('" + Localization.GetString("DeleteItem") + "');");
                NorteNor_PhotoAlbums_Tags info = NorteNor_PhotoAlbums_Tags.FindByKeyForEdit(TagID);
                this.txtName.Text = info.ContentText;
                this.txtContentText.Text = info.Description;
            }
            else
            {
                this.cmdDelete.Visible = false;
                this.txtName.Text = "";
                this.txtContentText.Text = "";
            }
        }
        #region Events
        protected void Page_PreRender(object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {

                }
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        /// <summary>
        /// 页面初始化加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // On postbacks the grid and form come from view state, and each handler rebinds or
                // redirects by itself.
                if (!Page.IsPostBack)
                {
                    BindDataItem();
                    BindDataList();
                    //绑定查询回车事件
                    DotNetNuke.UI.Utilities.ClientAPI.RegisterKeyCapture(this.txtSearch, this.btnSearch, 13);
                }
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        /// <summary>
        /// 移除节点
        /// </summary>
        protected void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                LinkButton btn = (LinkButton)sender;
                // CommandArgument carries the tag ID that gvArticleList_RowDataBound wrote into
                // the button.
                NorteNor_PhotoAlbums_Tags tag = NorteNor_PhotoAlbums_Tags.FindByKeyForEdit(btn.CommandArgument);

                mTips.IsPostBack = true;
                // Delete runs only for a found tag (ID above 0) and counts as done only when it
                // returns more than 0.
                if (tag.ID > 0 && tag.Delete() > 0)
                {
                    this.mTips.LoadMessage("DeleteTagSuccess", EnumTips.Success, this, tag.ContentText);

                }
                else
                {
                    this.mTips.LoadMessage("DeleteTagError", EnumTips.Success, this, tag.ContentText);
                }
                // The grid is rebound in place rather than redirected, so the removed row
                // disappears on this same postback.
                this.BindDataList();
            }
            catch (Exception exc)
            {
                //显示异常错误
                ProcessModuleLoadException(exc);
            }
        }
        protected void cmdDeleteCategory_Click(object sender, EventArgs e)
        {
            try
            {
                // Deletes the tag open in the edit form, then redirects to the Tags view without
                // ID, which returns the form to add mode.
                NorteNor_PhotoAlbums_Tags tag = NorteNor_PhotoAlbums_Tags.FindByKeyForEdit(TagID);
                if (tag.ID > 0 && tag.ModuleId == ModuleId && tag.Delete() > 0)
                {
                    this.mTips.LoadMessage("DeleteTagSuccess", EnumTips.Success, this, tag.ContentText);

                }
                else
                {
                    this.mTips.LoadMessage("DeleteTagError", EnumTips.Success, this, tag.ContentText);
                }
                //提交保存
                Response.Redirect(this.xUrl("Tags"), false);
            }
            catch (Exception exc)
            {
                //显示异常错误
                ProcessModuleLoadException(exc);
            }
        }

        protected void cmdUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                
                // When the returned tag has ID 0 it is treated as new below.
                NorteNor_PhotoAlbums_Tags tag = NorteNor_PhotoAlbums_Tags.FindByKeyForEdit(TagID);
                tag.Description = txtContentText.Text;
                tag.ContentText = txtName.Text;
                if (tag.ID > 0) { }
                else
                {
                    // Owner module and portal are set only for a new tag, so an edited tag keeps
                    // its original owner.
                    tag.ModuleId = ModuleId;
                    tag.PortalId = PortalId;
                }
                int iResult = 0;

                // Update for an existing tag of this module (another module's is left as it is), Insert for a new one; a result above 0 is treated as
                // success.
                if (tag.ID > 0) iResult = tag.ModuleId == ModuleId ? tag.Update() : 0;
                else iResult = tag.Insert();
                if (iResult>0)
            {
                this.mTips.LoadMessage("SaveTagSuccess", EnumTips.Success, this, tag.ContentText);

            }
            else
            {
                this.mTips.LoadMessage("SaveTagError", EnumTips.Error, this, tag.ContentText);
            }
                //提交保存
                Response.Redirect(this.xUrl("Tags"), false);
            }
            catch (Exception exc)
            {
                //显示异常错误
                ProcessModuleLoadException(exc);
            }
        }

        protected void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Response.Redirect(this.xUrl("Tags"), false);
            }
            catch (Exception exc)
            {
                //显示异常错误
                ProcessModuleLoadException(exc);
            }
        }

        protected void gvArticleList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // This local hides the TagID field read from the query string.
            int TagID = 0;
            if (e.Row.RowType == DataControlRowType.Header)//If header Row
            {
                TableCell newTc = new TableCell();
                newTc.Width = Unit.Pixel(5);
                newTc.Text = "<label> <input id='CheckboxAll' value='0' type='checkbox' class='input_text' onclick='SelectAll()'/></label>";
                // A 5px checkbox cell is inserted at index 0 in header and item rows alike so the
                // columns stay aligned; the header box calls the client SelectAll function.
                e.Row.Cells.AddAt(0, newTc);
                //为标题行添加点击升序
                foreach (TableCell tc in e.Row.Cells)
                {
                    if (tc.Controls.Count > 0 && tc.Controls[0] is LinkButton)
                    {                     
                        // Sortable header cells hold a LinkButton whose CommandArgument is the
                        // sort expression, and only the column matching Orderfld gets an icon.
                        // E.g. Orderfld "Title" with OrderType 0 appends fa-sort-alpha-asc, while
                        // any other field with OrderType 1 appends fa-sort-amount-desc.
                        string orderby = ((LinkButton)tc.Controls[0]).CommandArgument;                     
                        if (orderby == Orderfld)
                        {                    
                            LinkButton lb = (LinkButton)tc.Controls[0];
                            lb.Text += string.Format("<i class=\"fa {0}{1}\"></i>", Orderfld=="Title"?"fa-sort-alpha-":"fa-sort-amount-", OrderType == (int)EnumOrderType.Asc ? "asc" : "desc");
                        }
                    }

                }
            }
            else
            {
                TagID = Convert.ToInt32(DataBinder.Eval(e.Row.DataItem, "ID"));
                TableCell newTc = new TableCell();
                newTc.Width = Unit.Pixel(5);
                // Every item checkbox shares the name Checkbox and carries the tag ID, so
                // btnApply_Click reads all checked IDs from one comma-separated form value.
                newTc.Text = string.Format("<label> <input name='Checkbox' id='Checkbox' value='{0}' type='checkbox' type-item=\"true\" class=\"input_text\" /></label>", TagID);
                e.Row.Cells.AddAt(0, newTc);
            }
        }
        protected void gvArticleList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
          
            if (e.Row.RowType == DataControlRowType.DataRow)//If DataRow

            {
             
                NorteNor_PhotoAlbums_Tags entity = e.Row.DataItem as NorteNor_PhotoAlbums_Tags;
                //编辑链接
                HyperLink hlMobileEdit = e.Row.FindControl("hlMobileEdit") as HyperLink;
                HyperLink hlEdit = e.Row.FindControl("hlEdit") as HyperLink;

                // Desktop and mobile controls get the same edit URL and ID; the edit URL reopens
                // this view with ID, which BindDataItem uses for edit mode.
                hlEdit.NavigateUrl= hlMobileEdit.NavigateUrl = xUrl("ID", entity.ID.ToString(), "Tags");
                LinkButton btnRemove = e.Row.FindControl("btnRemove") as LinkButton;
                LinkButton btnMobileRemove = e.Row.FindControl("btnMobileRemove") as LinkButton;
                btnRemove.CommandArgument= btnMobileRemove.CommandArgument = entity.ID.ToString();
                btnRemove.Attributes.Add("onClick", "javascript:return confirm('" + Localization.GetString("DeleteItem") + "');");
                btnMobileRemove.Attributes.Add("onClick", "javascript:return confirm('" + Localization.GetString("DeleteItem") + "');");
                HyperLink hlTagName = e.Row.FindControl("hlTagName") as HyperLink;
                hlTagName.Text =entity.ContentText;
                // The tag name links to the URL that TemplateFormat.GoUrl builds for this tag.
                hlTagName.NavigateUrl = new TemplateFormat(this).GoUrl(entity);

            }
        }
        /// <summary>
        /// 排序
        /// </summary>
        protected void gvArticleList_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Clicking the current sort column flips the direction, while a different column keeps
            // the current direction. E.g. Title ascending (0) clicked again becomes 1, and
            // clicking another column with OrderType 1 stays at 1. The grid is not rebound here;
            // the redirect to CurrentUrl reloads the list.
            if (Orderfld == e.SortExpression)
            {
                //排序相同状态，则不如相反排序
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
            Response.Redirect(CurrentUrl, false);
        }
        #endregion
        #region Buttons
      
        /// <summary>
        /// 批量修改
        /// </summary>
        protected void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // The value is read from the form by the dropdown's UniqueID; any value of 0 or
                // above deletes every checked tag, and -1 does nothing.
                int modifystatus = WebHelper.GetIntParam(Request, ddlStatus.UniqueID, -1);
                //更改状态
                if (modifystatus >= 0)
                {
                    string Ids =  WebHelper.GetStringParam(Request, "Checkbox", "");
                    string[] str_Ids = Ids.Split(',');
                    int id = 0;
                    for (int i = 0; i < str_Ids.Length; i++)
                    {
                        // Entries that are not integers are skipped, including the single empty
                        // entry left when nothing is checked.
                        if (int.TryParse(str_Ids[i], out id))
                        {

                            NorteNor_PhotoAlbums_Tags tag = NorteNor_PhotoAlbums_Tags.FindByKeyForEdit(id);
                            // Missing tags and other modules' tags are skipped rather than stopping the loop.
                            if(tag!=null && tag.ID>0 && tag.ModuleId == ModuleId)
                            { 
                                //删除
                                mTips.IsPostBack = true;
                                tag.Delete();
                            }
                        }
                    }
                    this.BindDataList();
                }
            }
            catch (Exception exc)
            {
                ProcessModuleLoadException(exc);
            }
        }
        /// <summary>
        /// 搜索
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // The trimmed text is URL-encoded before it goes into CurrentUrl, and BindSearch
                // decodes it on the next request.
                this.Search_Title = HttpUtility.UrlEncode(txtSearch.Text.Trim());
                Response.Redirect(this.CurrentUrl, false);
            }
            catch (Exception exc)
            {
                //显示异常错误
                ProcessModuleLoadException(exc);
            }
        }
        #endregion

    }
}
