/*
 * Lists the module's published albums. Search values from the query string (title text, tag,
 * category, day, month archive and author) filter the list, the Sortby setting orders it, and view
 * rights restrict it. The list is paged and rendered with "Skin_AlbumList.html" into liContent.
 * Page_Init requires a skin and theme, binds data only on the first request, and registers the
 * skin and skin-effect stylesheets and data files on every request. BindSearch builds the Where
 * list and fills Navigation, so it runs before Navigation is put into the context.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Web.Security;
using System.Web.Caching;
using System.Web.Script.Serialization;
using DotNetNuke;
using DotNetNuke.Common;
using DotNetNuke.Common.Utilities;
using DotNetNuke.UI.Modules;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;
using DotNetNuke.Entities.Host;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Services.Localization;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Security.Roles;
using DotNetNuke.Security;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// View_Index_AlbumList.ascx.cs
    /// </summary>
    public class View_Index_AlbumList : basePortalModule
    {
        protected Literal liContent;
        protected PlaceHolder PhContent;

        #region 属性

        /// <summary>
        /// 页项
        /// </summary>
        public int PageIndex
        {
            get
            {
                // The key includes the module id, so "PageIndex412" pages module 412 only; 1 is
                // the fallback.
                return WebHelper.GetIntParam(HttpContext.Current.Request, string.Format("PageIndex{0}", ModuleId), 1);
            }
        }

        /// <summary>
        /// The search fields are read once when the control is constructed; 0, DateTime.MinValue
        /// and "" mean "no filter" for the checks in BindSearch.
        /// </summary>
        private int Search_CategoryID = WebHelper.GetIntParam(HttpContext.Current.Request, "CategoryID", 0);
        private DateTime Search_Calendar = WebHelper.GetDateTimeParam(HttpContext.Current.Request, "Calendar", DateTime.MinValue);
        private string Search_Archive = WebHelper.GetStringParam(HttpContext.Current.Request, "Archive", "");
        private string Search_Tag = WebHelper.GetStringParam(HttpContext.Current.Request, "SearchTag", "");
        private string Search_Text = WebHelper.GetStringParam(HttpContext.Current.Request, "Search", "");
        private int Search_Author = WebHelper.GetIntParam(HttpContext.Current.Request, "Author", 0);

        /// <summary>
        /// Filled by BindSearch for the template's breadcrumb; when several filters apply, each
        /// overwrites Title and Content, so the last one checked (author) wins.
        /// </summary>
        private NavigationEntity Navigation = new NavigationEntity();

        #endregion

        #region 绑定数据

        public void BindDataItem(XmlDBEntity XmlDB)
        {
            var context = new Hashtable();
            var tf = new TemplateFormat(this);
            tf.PhContent = PhContent;
            var qp = new QueryParam();

            // Sortby picks title or publish time, ascending or descending, always with ID as a
            // tie-breaker, e.g. ALPHASC gives "Title asc,ID".
            if (Sortby == (int)Photo_Albums_Sort.ALPHASC)
            {
                qp.Orderfld = String.Format("{0} asc,{1}", NorteNor_PhotoAlbums_Album._.Title, NorteNor_PhotoAlbums_Album._.ID);
            }
            else if (Sortby == (int)Photo_Albums_Sort.ALPHDESC)
            {
                qp.Orderfld = String.Format("{0} desc,{1}", NorteNor_PhotoAlbums_Album._.Title, NorteNor_PhotoAlbums_Album._.ID);
            }
            else if (Sortby == (int)Photo_Albums_Sort.PUBLISHASC)
            {
                qp.Orderfld = String.Format("{0} asc,{1}", NorteNor_PhotoAlbums_Album._.PublishTime, NorteNor_PhotoAlbums_Album._.ID);
            }
            else if (Sortby == (int)Photo_Albums_Sort.PUBLISHDESC)
            {
                qp.Orderfld = String.Format("{0} desc,{1}", NorteNor_PhotoAlbums_Album._.PublishTime, NorteNor_PhotoAlbums_Album._.ID);
            }
            else if (Sortby == (int)Photo_Albums_Sort.SORT)
            {
                qp.Orderfld = string.Format("{0} desc,{1}", NorteNor_PhotoAlbums_Album._.Sort, NorteNor_PhotoAlbums_Album._.ID);
                qp.OrderType = (int)EnumOrderType.Desc;

            }
            else
            {
                // Any other Sortby value lists albums by ID, newest first.
                qp.Orderfld = NorteNor_PhotoAlbums_Album._.ID;
                qp.OrderType = (int)EnumOrderType.Desc;
            }
            qp.PageIndex = PageIndex;
            qp.PageSize = PageSize;

            // Replaces qp.Where entirely with the search clauses, so it must come before the
            // anonymous ViewStatus clause is added below.
            qp.Where = BindSearch();

            //视图权限
            if (UserId > 0)
            {
                if (!IsAdministrator)
                {
                    qp.WhereSql.Append(" ( ");
                    qp.WhereSql.Append(new SearchParam("ViewStatus", (int)EnumAlbumsDisplay.Public, SearchType.Equal).ToSql()).Append(" OR ");
                    qp.WhereSql.Append(" ( ");
                    qp.WhereSql.Append(new SearchParam("ViewStatus", (int)EnumAlbumsDisplay.Public, SearchType.Ne).ToSql()).Append("AND ");
                    qp.WhereSql.Append(new SearchParam("CreateUser", UserId, SearchType.Equal).ToSql());
                    qp.WhereSql.Append(" ) ");
                    qp.WhereSql.Append(" ) ");
                }
            }
            else
            {
                qp.Where.Add(new SearchParam("ViewStatus", (int)EnumAlbumsDisplay.Public, SearchType.Equal));
            }
            int TotalSize = 0;

            // TotalSize receives the total match count across all pages and drives the pager
            // below.
            var DataList = NorteNor_PhotoAlbums_Album.FindAll(qp, out TotalSize);
            context.Add("DataList", DataList);
            context.Add("RecordCount", TotalSize);
            context.Add("PageIndex", PageIndex);
            context.Add("PageSize", PageSize);
            // LoadDisplay comes from the skin settings and falls back to PageSize.
            context.Add("LoadDisplay", tf.ViewSkinSettingT<int>("LoadDisplay", PageSize));
            context.Add("Search_CategoryID", Search_CategoryID);
            context.Add("Search_Calendar", Search_Calendar);
            context.Add("Search_Archive", Search_Archive);
            context.Add("Search_Tag", Search_Tag);
            context.Add("Search_Author", Search_Author);
            context.Add("Search_Text", Search_Text);
            // A pager is built only when matches exceed one page, e.g. 25 matches with PageSize
            // 10.
            if (TotalSize > PageSize)
            {
                context.Add("Pager", new Pager(PageIndex, PageSize, ModuleId, TotalSize, false).CreateHtml());
            }
            else
            {
                context.Add("Pager", "");
            }
            context.Add("Navigation", Navigation);

            // Unlike the dashboard block, the template output is assigned without HTML decoding.
            liContent.Text = ViewTemplate(XmlDB, "Skin_AlbumList.html", context, tf);
        }
        #endregion

        #region 处理
        private List<SearchParam> BindSearch()
        {
            var sps = new List<SearchParam>();
            // The base clauses apply to this module's own ModuleId and keep only published albums
            // whose publish window contains the current time.
            sps.Add(new SearchParam("ModuleId", ModuleId, SearchType.Equal));
            sps.Add(new SearchParam("Status", (int)EnumAlbumStatus.Published, SearchType.Equal));
            sps.Add(new SearchParam("PublishTime", DateTime.Now, SearchType.LtEqual));
            sps.Add(new SearchParam("EndTime", DateTime.Now, SearchType.GtEqual));
            //搜索标题
            if (!String.IsNullOrEmpty(Search_Text))
            {
                // A Like match on Title with the search text.
                sps.Add(new SearchParam("Title", Search_Text, SearchType.Like));
                Navigation.IsView = true;
                Navigation.Content = Search_Text;
                Navigation.Title = Localization.GetString("Search.Navigation", LocalResourceFile);
            }
            //标签搜索
            if (!String.IsNullOrEmpty(Search_Tag))
            {
                sps.Add(new SearchParam("Tags", Search_Tag, SearchType.Like));
                Navigation.IsView = true;
                Navigation.Content = Search_Tag;
                Navigation.Title = Localization.GetString("Tag.Navigation", LocalResourceFile);
            }
            //分类搜索
            if (Search_CategoryID > 0)
            {
                var categoryItem = NorteNor_PhotoAlbums_Categorys.FindByID(Search_CategoryID);
                if (categoryItem != null && categoryItem.ID > 0)
                {
                    // The filter is added only for an existing category; an unknown CategoryID
                    // leaves the list unfiltered and Navigation untouched.
                    sps.Add(new SearchParam("ID", NorteNor_PhotoAlbums_Category_Relationships.BuilderAlbumIDs(Search_CategoryID), SearchType.In));
                    Navigation.IsView = true;
                    Navigation.Content = categoryItem.Name;
                    Navigation.Title = Localization.GetString("Category.Navigation", LocalResourceFile);
                }
            }
            //日期搜索
            if (Search_Calendar != DateTime.MinValue)
            {
                // Keeps albums published from the given moment up to one day later, inclusive at
                // both ends.
                sps.Add(new SearchParam("PublishTime", Search_Calendar, SearchType.GtEqual));
                sps.Add(new SearchParam("PublishTime", Search_Calendar.AddDays(1), SearchType.LtEqual));
                Navigation.IsView = true;
                Navigation.Content = Search_Calendar.ToShortDateString();
                Navigation.Title = Localization.GetString("Calendar.Navigation", LocalResourceFile);
            }
            //归档搜索
            if (!String.IsNullOrEmpty(Search_Archive))
            {
                // Archive is a year and month joined by a hyphen; "-01" is appended and parsed
                // with the current culture. An unparseable value throws, and Page_Init's catch
                // reports it.
                var startdate = Convert.ToDateTime(string.Format("{0}-01", Search_Archive));
                // The window runs from the first of the month to the first of the next, inclusive
                // at the upper end.
                var endDate = startdate.AddMonths(1);
                sps.Add(new SearchParam("PublishTime", startdate, SearchType.GtEqual));
                sps.Add(new SearchParam("PublishTime", endDate, SearchType.LtEqual));
                Navigation.IsView = true;
                Navigation.Content = Search_Archive;
                Navigation.Title = Localization.GetString("Archive.Navigation", LocalResourceFile);
            }
            //作者搜索
            if (Search_Author > 0)
            {
                sps.Add(new SearchParam("CreateUser", Search_Author, SearchType.Equal));
                Navigation.AuthorID = Search_Author;
                Navigation.IsView = true;
                // The author filter applies even when no user is found; only the displayed name
                // falls back to an empty string.
                var userInfo = DotNetNuke.Entities.Users.UserController.GetUser(PortalId, Search_Author, false);
                Navigation.Content = (userInfo != null && userInfo.UserID > 0) ? userInfo.DisplayName : "";
                Navigation.Title = Localization.GetString("Author.Navigation", LocalResourceFile);
            }
            return sps;
        }
        #endregion

        #region 绑定视图数据

        /// <summary>
        /// Handles the Init event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void Page_Init(object sender, EventArgs e)
        {
            try
            {

                // Both skin name and theme are required; without either the list renders empty.
                if (!string.IsNullOrEmpty(Settings_SkinName))
                {
                    if (!string.IsNullOrEmpty(Settings_SkinThemeName))
                    {
                        XmlDBEntity XmlDB = Setting_SkinDB;
                        // Albums are bound only on the first request, while the style and
                        // data-file registration below runs every time.
                        if (!IsPostBack)
                        {
                            BindDataItem(XmlDB);
                        }
                        string StyleKey = string.Format("{0}_{1}", Settings_SkinName, Settings_SkinThemeName);
                        string StylePath = string.Format("{0}Skins/{1}/Themes/{2}/Style.css", ModulePath, Settings_SkinName, Settings_SkinThemeName);
                        BindStyleFile(StyleKey, StylePath);

                        string StyleEffectKey = string.Format("{0}_{1}", Settings_SkinEffectName, Settings_SkinEffectThemeName);
                        string StyleEffectPath = string.Format("{0}SkinEffects/{1}/Themes/{2}/Style.css", ModulePath, Settings_SkinEffectName, Settings_SkinEffectThemeName);
                        // The skin-effect stylesheet uses the same key and path pattern under
                        // "SkinEffects/".
                        BindStyleFile(StyleEffectKey, StyleEffectPath);


                        BindXmlDBToPage(XmlDB, "Skin");
                        // The skin-effect data file is registered separately under "SkinEffect".
                        BindXmlDBToPage(Setting_SkinEffectDB, "SkinEffect");
                    }
                    else
                    {
                        liContent.Text = "";
                    }
                }
                else
                {
                    liContent.Text = "";
                }
            }
            catch (Exception ex)
            {
                Exceptions.ProcessModuleLoadException(this, ex);
            }
        }
        #endregion
    }
}
