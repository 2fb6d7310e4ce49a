/*
 * Lists the portal's image files in a paged, sortable grid with a checkbox on each row, and links
 * the checked photos to the album given by AlbumID. The page number, status filter, keyword, sort
 * field, sort direction and album are all read from the query string when the control is built.
 * Sorting and searching change those fields and then redirect to CurrentUrl, so the next GET binds
 * the grid with the new values. The grid is bound only on the first, non-postback load. The submit
 * handler creates any missing album links and tells the parent window which photo IDs it added.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DotNetNuke;
using DotNetNuke.Security;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;

using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Framework.JavaScriptLibraries;
using DotNetNuke.Entities.Users;
using DotNetNuke.Common.Utilities;

namespace NorteNor.Modules.PhotoAlbums
{
  public partial class Resource_GalleryImage : basePortalModule
  {
    MessageTips mTips = new MessageTips();
    //页码
    public int PageIndex = WebHelper.GetIntParam(HttpContext.Current.Request, "PageIndex", 1);
    //文章状态
    public int ArticleStatus = WebHelper.GetIntParam(HttpContext.Current.Request, "Status", -1);
    //标题
    public string Search_Title = WebHelper.GetStringParam(HttpContext.Current.Request, "SearchText", "");
    //相册
    public int AlbumID = WebHelper.GetIntParam(HttpContext.Current.Request, "AlbumID", 0);
    //排序字段及方法
    public string Orderfld = WebHelper.GetStringParam(HttpContext.Current.Request, "sort_f", "");
    /// <summary>
    /// A missing sort_t gives descending order, which is why CurrentUrl only writes sort_t when it
    /// is ascending.
    /// </summary>
    public int OrderType = WebHelper.GetIntParam(HttpContext.Current.Request, "sort_t", (int)EnumOrderType.Desc);

    public int RecordPages { get; set; }

    /// <summary>
    /// Builds the redirect URL from the current filter fields; PageIndex is left out, so every sort
    /// or search lands on page 1. For example, Status=2 and SearchText "red car" append
    /// "&amp;Status=2&amp;SearchText=red+car" after the fixed PortalId, TabId, ModuleId, language
    /// and AlbumID part.
    /// </summary>
    public string CurrentUrl
    {
      get
      {
        List<string> searchList = new List<string>();
        // -1, the default, means no status filter, so it is not written into the URL.
        if (ArticleStatus >= 0) { searchList.Add(string.Format("Status={0}", ArticleStatus)); }
        if (!string.IsNullOrEmpty(Orderfld)) { searchList.Add(string.Format("sort_f={0}", Orderfld)); }
        if(OrderType==(int)EnumOrderType.Asc){searchList.Add(string.Format("sort_t={0}", OrderType));}
        if (!string.IsNullOrEmpty(Search_Title)) { searchList.Add(string.Format("SearchText={0}", System.Web.HttpUtility.UrlEncode(Search_Title))); }

        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("{0}?PortalId={1}&TabId={2}&ModuleId={3}&language={4}&AlbumID={5}",
            "Resource_GalleryImage.aspx", PortalId, TabId, ModuleId, language, AlbumID);
        foreach (string str in searchList) { sb.AppendFormat("&{0}", str); }
        return sb.ToString();
      }
    }


    #region 页面 GridView BindDataList()
    /// <summary>
    /// Builds the query from the page fields, loads one page of photos with the total count, shows
    /// the totals and binds the grid. With no sort field in the URL, it sorts by ID.
    /// </summary>
    private void BindDataList()
    {
      int RecordCount = 0;

      QueryParam query = new QueryParam();


      //分页
      query.OrderType = OrderType;
      if (!string.IsNullOrEmpty(Orderfld)) { query.Orderfld = Orderfld; } else { query.Orderfld = "ID"; }

      RecordCount = 0;
      int pageSize = query.PageSize = ManagerPageSize;
      query.PageIndex = PageIndex;
      query.Where = BindSearch();

      List<NorteNor_PhotoAlbums_Photo> list = Entity<NorteNor_PhotoAlbums_Photo>.FindAll(query,out RecordCount);

      // The total must be stored on the query before Pages is read, so the page count is based on
      // this result.
      query.RecordCount = RecordCount;
      RecordPages = query.Pages;

      // Arguments 0 and 1 are the record and page counts, and 2 and 3 are the localized labels,
      // e.g. "45 Items / 3 Pages".
      lblRecordCount.Text = string.Format("{0} {2} / {1} {3}", RecordCount, RecordPages,ViewResourceText("Title_Items","Items"),ViewResourceText("Title_Pages","Pages"));
      

      gvArticleList.DataSource = list;
      gvArticleList.DataBind();
      BindGridViewEmpty<NorteNor_PhotoAlbums_Photo>(gvArticleList, new NorteNor_PhotoAlbums_Photo());
    }
    #endregion

    private void BindPageItem()
    {

    }

    /// <summary>
    /// Every search is limited to the current portal and to the listed image suffixes, given as one
    /// quoted, comma-separated string for the In match.
    /// </summary>
    private List<SearchParam> BindSearch()
    {
      List<SearchParam> list = new List<SearchParam>();
      list.Add(new SearchParam("PortalId", PortalId, SearchType.Equal));
      list.Add(new SearchParam("FileSuffix", "'jpg','jpeg','gif','png','bmp'", SearchType.In));

      if (ArticleStatus >= 0)
      {
        list.Add(new SearchParam("Status", ArticleStatus, SearchType.Equal));
      }

      //关键字
      if (!string.IsNullOrEmpty(Search_Title))
      {
        // Puts the keyword back into the text box, so it is still shown after the search redirect.
        txtSearch.Text = Search_Title;
        list.Add(new SearchParam("Name", Search_Title, SearchType.Like));
      }
      return list;
    }

    #region  Page_Load(object sender, EventArgs e)
    protected void Page_Load(object sender, EventArgs e)
    {
      try
      {
        if (!IsPostBack)
        {
          BindDataList();
          BindPageItem();
        }
      }
      catch (Exception exc)
      {
        Exceptions.ProcessModuleLoadException(this, exc);
      }
    }
    #endregion

    /// <summary>
    /// Adds a first column of checkboxes. RowCreated runs before RowDataBound, so the column
    /// indexes used there count this inserted cell.
    /// </summary>
    protected void gvArticleList_RowCreated(object sender, GridViewRowEventArgs e)
    {

      if (e.Row.RowType == DataControlRowType.Header)
      {
        TableCell tc = new TableCell();
        tc.Width = Unit.Pixel(5);
        // The header checkbox calls the page's SelectAll script.
        tc.Text = " <input id='CheckboxAll' value='0' type='checkbox' onclick='SelectAll()'/>";
        e.Row.Cells.AddAt(0, tc);

        foreach (TableCell item in e.Row.Cells)
        {
          if (item.Controls.Count > 0)
          {
            if (item.Controls[0] is LinkButton)
            {
              string str = ((LinkButton)item.Controls[0]).CommandArgument;

              // Only the header link whose CommandArgument equals the current sort field gets an
              // icon: the alpha icon for Title, the amount icon for any other field, and an asc or
              // desc suffix from OrderType.
              if (str == Orderfld)
              {
                LinkButton btn = (LinkButton)item.Controls[0];
                btn.Text += string.Format("<i class=\"fa {0}{1}\"></i>", Orderfld == "Title" ? "fa-sort-alpha-" : "fa-sort-amount-", OrderType == (int)EnumOrderType.Asc ? "asc" : "desc");
              }
            }
          }
        }
      }
      else if (e.Row.RowType == DataControlRowType.DataRow)
      {

        NorteNor_PhotoAlbums_Photo result = e.Row.DataItem as NorteNor_PhotoAlbums_Photo;
        // DataItem is set only while the grid is being bound, and a row whose ID is not positive
        // gets no checkbox.
        if (result != null && result.ID > 0)
        {
          TableCell tc = new TableCell();
          tc.Width = Unit.Pixel(5);
          // Every row checkbox has the name Checkbox, so the browser posts the checked IDs as one
          // comma-joined value, which btnSubmit_Click splits.
          tc.Text = string.Format(" <input name='Checkbox' id='Checkbox' value='{0}' title='{1}' file='{2}' type='checkbox'  />", result.ID, HttpUtility.HtmlAttributeEncode(GetPhotoExtension(result)), HttpUtility.HtmlAttributeEncode(result.FileName));

          e.Row.Cells.AddAt(0, tc);
        }
      }
    }

    protected void gvArticleList_RowDataBound(object sender, GridViewRowEventArgs e)
    {

      if (e.Row.RowType == DataControlRowType.DataRow)
      {
        NorteNor_PhotoAlbums_Photo result = e.Row.DataItem as NorteNor_PhotoAlbums_Photo;
        if (result != null && result.ID > 0)
        {
          Label lblFileExtension = e.Row.FindControl("lblFileExtension") as Label;
          lblFileExtension.Text = result.FileSuffix;

          Image imgFileName = e.Row.FindControl("imgFileName") as Image;
          HyperLink hlFileName = e.Row.FindControl("hlFileName") as HyperLink;


          // Hides the suffix from the link text, e.g. FileName "sunset.jpg" with FileSuffix "jpg"
          // shows "sunset".
          hlFileName.Text = HttpUtility.HtmlEncode(result.FileName.Replace("."+result.FileSuffix,""));

          imgFileName.ImageUrl = GetPhotoExtension(result);
          hlFileName.NavigateUrl = GetPhotoPath(result);

          // Shows "--" unless LastUser points to a user that the portal can find.
          e.Row.Cells[2].Text = "--";
          if (result.LastUser > 0)
          {
            UserInfo user = UserController.GetUserById(PortalId, result.LastUser);
            if (user != null && user.UserID>0) e.Row.Cells[2].Text = string.Format("{0}<br />{1}", HttpUtility.HtmlEncode(user.Username), HttpUtility.HtmlEncode(user.DisplayName));
          }
          e.Row.Cells[3].Text = result.LastTime.ToShortDateString();
          e.Row.Cells[4].Text = EnumHelper.GetEnumTextVal(result.Status, typeof(EnumFileStatus));
        }
      }
    }


    /// <summary>
    /// 排序gridview的sorting事件
    /// </summary>
    protected void gvArticleList_Sorting(object sender, GridViewSortEventArgs e)
    {
      // Clicking the column that is already sorted flips the direction. Clicking a different
      // column keeps the current direction and only changes the field.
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
      Response.Redirect(CurrentUrl);
    }


    #region SearchButton_Click(object sender, EventArgs e)
    protected void btnSearch_Click(object sender, EventArgs e)
    {
      try
      {
        //模糊查找只能在页面的索引值中绑定传参
        Search_Title = txtSearch.Text.Trim();
        // Search_Title is updated first, so the redirect URL carries the new keyword.
        Response.Redirect(CurrentUrl);
      }
      catch (Exception exc)
      {
        Exceptions.ProcessModuleLoadException(this, exc);
      }
    }
    #endregion

    #region
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
      try
      {
        StringBuilder sb = new StringBuilder();
        // The value comes from the posted Checkbox inputs, e.g. "12,15". If nothing is checked it
        // is empty, and the split gives one empty entry, which TryParse skips.
        string checkboxAll = WebHelper.GetStringParam(this.Request, "Checkbox", "");
        string[] arr = checkboxAll.Split(',');
        for (int j = 0; j < arr.Length; j++)
        {
          int checkbox = 0;
          if (int.TryParse(arr[j], out checkbox))
          {
            QueryParam q = new QueryParam();
            q.Where.Add(new SearchParam("AlbumID", AlbumID, SearchType.Equal));
            q.Where.Add(new SearchParam("PhotoID", checkbox, SearchType.Equal));

        
            // A photo that is already linked to this album is skipped, so posting the same
            // selection again adds no duplicates.
            if (Entity<NorteNor_PhotoAlbums_AlbumPhoto>.FindCount(q) == 0)
            {
              NorteNor_PhotoAlbums_AlbumPhoto photoAlbum = new NorteNor_PhotoAlbums_AlbumPhoto();
              photoAlbum.AlbumID=AlbumID;
              photoAlbum.PhotoID=checkbox;

              // The new link goes after the current last one. If the highest Sort is 4, the first
              // new photo gets 5, and because each link is inserted before the next lookup, the
              // next one gets 6.
              photoAlbum.Sort = NorteNor_PhotoAlbums_AlbumPhoto.FindMaxSort(AlbumID) + 1;

              photoAlbum.Title = NorteNor_PhotoAlbums_Photo.FindByKeyForEdit(checkbox).Name;

              
              photoAlbum.Insert();
              // Collects the IDs actually added, with a trailing comma, e.g. "12,15,".
              sb.AppendFormat("{0},",checkbox);
            }

          }
        }
        // Passes the list of added IDs to PhotoList.PostList in the parent window that hosts this
        // page.
        string JavaScriptScript = string.Format("<script>window.parent.PhotoList.PostList('{0}');</script>", sb);
        Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "PostList", JavaScriptScript);

      }
      catch (Exception exc)
      {
        Exceptions.ProcessModuleLoadException(this, exc);
      }
    }
    #endregion
  }
}
