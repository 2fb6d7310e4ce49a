/*
 * Renders one dashboard block for the photo-album module. The block can hold albums or photos,
 * categories, monthly archives, random tags, a calendar or a ranking list, chosen by the effect
 * data file's DataListOption, and it is rendered through the "Effect.html" template. Page_Init
 * first checks that the block points at another module's data through Settings_ModuleID and that
 * an effect and theme are chosen. On the first request it then calls one Bind method, which builds
 * a Hashtable context (usually from a QueryParam filtered on Settings_ModuleID) and writes the
 * HTML-decoded template output into liContent. The stylesheet and data-file registration run on
 * postbacks too.
 */
using System;
using System.Collections;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Security.Cryptography;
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
using CN.VelocityEngine.Visitors;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// View_DashBoardInfo.ascx.cs
    /// </summary>
    public class View_DashBoardInfo : basePortalModule
    {
        /// <summary>
        /// Receives either the rendered template or the no-template / no-setting message; every
        /// Bind method and every fallback branch in Page_Init overwrites its Text.
        /// </summary>
        protected Literal liContent;
        protected PlaceHolder PhContent;

        #region 分页
        /// <summary>
        /// 页项
        /// </summary>
        public int PageIndex
        {
            get
            {
                // The query-string key carries the module id, for example "PageIndex412" for
                // module 412, so several dashboard blocks on one page page independently; 1 is the
                // fallback value passed to GetIntParam.
                return WebHelper.GetIntParam(HttpContext.Current.Request, string.Format("PageIndex{0}", ModuleId), 1);
            }
        }

        /// <summary>
        /// 显示记录数
        /// </summary>
        /// <value>The display size.</value>
        public int DisplaySize
        {
            get
            {
                // A missing or empty setting becomes 0; a non-numeric value makes Convert.ToInt32
                // throw, which reaches the catch in Page_Init when read during binding.
                int _DisplaySize = (base.Settings["PhotoAlbums_DashBoard_DisplaySize"] == null) || string.IsNullOrEmpty(base.Settings["PhotoAlbums_DashBoard_DisplaySize"].ToString()) ? 0 : Convert.ToInt32(base.Settings["PhotoAlbums_DashBoard_DisplaySize"]);

                // Zero or negative means "no limit": Int32.MaxValue makes one page hold
                // everything, e.g. setting "5" yields 5 while "" yields 2147483647;
                // BindTagsDataList maps this back to 99 and BindArchiveDataList then scans all 100
                // months.
                return _DisplaySize > 0 ? _DisplaySize : Int32.MaxValue;
            }
        }
        #endregion

        #region 搜索日历
        /// <summary>
        /// 搜索日历
        /// </summary>
        public DateTime Search_Calendar
        {
            get
            {
                // Without a Calendar parameter the current time from xUserTime is used; the getter
                // re-reads and re-parses the request on every access.
                var selectCalendar = xUserTime.DateTimeNow;
                var Calendar = WebHelper.GetStringParam(HttpContext.Current.Request, "Calendar", "");
                if (!String.IsNullOrEmpty(Calendar))
                {
                    // The Calendar value must be month-day-year with two-digit month and day, a
                    // four-digit year and hyphens, parsed under en-US; any other shape makes
                    // ParseExact throw FormatException. The result is passed through
                    // ServerToClientTime before use.
                    selectCalendar = xUserTime.ServerToClientTime(DateTime.ParseExact(Calendar, "MM-dd-yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), System.Globalization.DateTimeStyles.AllowWhiteSpaces));
                }
                return selectCalendar;
            }
        }
        #endregion

        #region 首页参数
        /// <summary>
        /// 数据类别
        /// </summary>
        public int DataListType
        {
            get
            {
                // Missing setting gives 0; BindEffectDataList compares this with EnumDataListType,
                // and a value matching neither Photo nor Album leaves PhotoList and DisplayPhoto
                // out of the context.
                return base.Settings["PhotoAlbums_DashBoard_DataListType"] != null ? Convert.ToInt32(base.Settings["PhotoAlbums_DashBoard_DataListType"]) : 0;
            }
        }

        public int AlbumSequence
        {
            get
            {
                // Chooses the ORDER BY in BindEffectDataList and BindAlbumDataList; a value
                // matching none of Latest, Hottest_Comments or Hottest_View falls through to
                // ordering by the Sort column.
                return base.Settings["PhotoAlbums_DashBoard_AlbumSequence"] != null ? Convert.ToInt32(base.Settings["PhotoAlbums_DashBoard_AlbumSequence"]) : 0;
            }
        }

        public string ChooseCategories
        {
            get
            {
                // Passed to CreateQueryByCategories; an empty value means no category filter at
                // all.
                return base.Settings["PhotoAlbums_DashBoard_ChooseCategories"] != null ? Convert.ToString(base.Settings["PhotoAlbums_DashBoard_ChooseCategories"]) : String.Empty;
            }
        }

        public string ChooseAlbums
        {
            get
            {
                // Used only when DataListType is Photo, as the album selection handed to
                // GetPhotosByAlbum.
                return base.Settings["PhotoAlbums_DashBoard_ChooseAlbum"] != null ? Convert.ToString(base.Settings["PhotoAlbums_DashBoard_ChooseAlbum"]) : String.Empty;
            }
        }

        #endregion

        #region 绑定数据

        /// <summary>
        /// Fills the context with "PhotoList" plus a "DisplayPhoto" flag, so one Effect.html
        /// template can show either photos of the chosen albums or a paged album list. RecordCount
        /// is set only in the Album branch; in the Photo branch it stays 0, so no pager is built
        /// and the template gets RecordCount 0.
        /// </summary>
        public void BindEffectDataList(XmlDBEntity XmlDB)
        {
            var context = new Hashtable();
            var tf = new TemplateFormat(this);
            int RecordCount = 0;
            var qp = new QueryParam();
            qp.PageSize = DisplaySize;
            qp.PageIndex = PageIndex;
            // Filters on Settings_ModuleID, the module whose data the dashboard shows, not on this
            // control's own ModuleId.
            qp.Where.Add(new SearchParam("ModuleId", Settings_ModuleID, SearchType.Equal));

            //值类别
            if (DataListType == (int)EnumDataListType.Photo)
            {
                // The Photo branch does not use qp, so the paging and ordering set on it have no
                // effect here.
                context.Add("PhotoList", NorteNor_PhotoAlbums_Photo.GetPhotosByAlbum(ChooseAlbums, Settings_ModuleID));
                context.Add("DisplayPhoto", true);
            }
            else if (DataListType == (int)EnumDataListType.Album)
            {
                qp.Where.Add(new SearchParam("Status", (int)EnumAlbumStatus.Published, SearchType.Equal));
                // Together with the next line this keeps only albums whose publish window contains
                // the current server time: PublishTime <= now <= EndTime.
                qp.Where.Add(new SearchParam("PublishTime", DateTime.Now, SearchType.LtEqual));
                qp.Where.Add(new SearchParam("EndTime", DateTime.Now, SearchType.GtEqual));
                // When the AlbumsDisplay setting equals Only_you, only albums created by the
                // current user are listed. Any other value, including a missing one
                // (Convert.ToInt32 of null is 0), keeps only albums whose ViewStatus is Public.
                qp.Where.Add(Convert.ToInt32(Settings["PhotoAlbums_DashBoard_AlbumsDisplay"]) == (int)EnumAlbumsDisplay.Only_you ? new SearchParam("CreateUser", UserId, SearchType.Equal) : new SearchParam("ViewStatus", (int)EnumAlbumsDisplay.Public, SearchType.Equal));
                qp.OrderType = (int)EnumOrderType.Desc;
                //排序
                if (AlbumSequence == (int)EnumAlbumSequence.Latest)
                {
                    // A plain column name; the descending direction comes from qp.OrderType set
                    // above.
                    qp.Orderfld = "ID";
                }
                else if (AlbumSequence == (int)EnumAlbumSequence.Hottest_Comments)
                {
                    // Orderfld carries its own direction plus ID as a tie-breaker, e.g. the string
                    // "CommentCount desc,ID".
                    qp.Orderfld = string.Format("{0} desc,{1}", NorteNor_PhotoAlbums_Album._.CommentCount, NorteNor_PhotoAlbums_Album._.ID);
                }
                else if (AlbumSequence == (int)EnumAlbumSequence.Hottest_View)
                {
                    qp.Orderfld = string.Format("{0} desc,{1}", NorteNor_PhotoAlbums_Album._.ViewCount, NorteNor_PhotoAlbums_Album._.ID);
                }
                else
                {
                    qp.Orderfld = string.Format("{0} desc,{1}", NorteNor_PhotoAlbums_Album._.Sort, NorteNor_PhotoAlbums_Album._.ID);
                }
                // Runs after the status, time and visibility clauses and only appends an ID
                // restriction to the same qp.
                qp = CreateQueryByCategories(qp, ChooseCategories);
                context.Add("PhotoList", NorteNor_PhotoAlbums_Album.FindAll(qp, out RecordCount));
                context.Add("DisplayPhoto", false);
            }

            // A pager is built only when the records do not fit on one page: 23 records with page
            // size 10 get one, and with the unlimited size (Int32.MaxValue) none is ever built.
            if (RecordCount > qp.PageSize)
            {
                // Pager receives the same ModuleId that PageIndex uses in its query-string key.
                context.Add("Pager", new Pager(qp.PageIndex, qp.PageSize, ModuleId, RecordCount, false).CreateHtml());
            }
            else
            {
                context.Add("Pager", "");
            }
            context.Add("PageIndex", PageIndex);
            // LoadDisplay comes from the effect settings and falls back to DisplaySize when not
            // set there.
            context.Add("LoadDisplay", tf.ViewEffectSettingT<int>("LoadDisplay", DisplaySize));
            context.Add("PageSize", DisplaySize);
            context.Add("RecordCount", RecordCount);
            context.Add("AlbumSequence", AlbumSequence);
            context.Add("ChooseCategories", ChooseCategories);

            // The template output is HTML-decoded before assignment, so entity-encoded markup in
            // the output reaches the page as markup.
            liContent.Text = HttpUtility.HtmlDecode(ViewTemplate(XmlDB, "Effect.html", context, tf));

        }
        /// <summary>
        /// Backs the "rankinglist" option. It is the Album branch of BindEffectDataList without the
        /// ViewStatus/CreateUser clause and without DisplayPhoto, and it exposes the albums as
        /// "DataList" instead of "PhotoList".
        /// </summary>
        public void BindAlbumDataList(XmlDBEntity XmlDB)
        {

            var context = new Hashtable();

            var tf = new TemplateFormat(this);
            int RecordCount = 0;
            var qp = new QueryParam();

            // Descending direction applies to the plain "ID" ordering below; the other orderings
            // spell out "desc" themselves.
            qp.OrderType = (int)EnumOrderType.Desc;

            qp.PageIndex = PageIndex;

            qp.PageSize = DisplaySize;

            qp.Where.Add(new SearchParam("ModuleId", Settings_ModuleID, SearchType.Equal));
            qp.Where.Add(new SearchParam("Status", (int)EnumAlbumStatus.Published, SearchType.Equal));
            qp.Where.Add(new SearchParam("PublishTime", DateTime.Now, SearchType.LtEqual));
            qp.Where.Add(new SearchParam("EndTime", DateTime.Now, SearchType.GtEqual));

            //排序
            if (AlbumSequence == (int)EnumAlbumSequence.Latest)
            {
                qp.Orderfld = "ID";
            }
            else if (AlbumSequence == (int)EnumAlbumSequence.Hottest_Comments)
            {
                qp.Orderfld = string.Format("{0} desc,{1}", NorteNor_PhotoAlbums_Album._.CommentCount, NorteNor_PhotoAlbums_Album._.ID);
            }
            else if (AlbumSequence == (int)EnumAlbumSequence.Hottest_View)
            {
                qp.Orderfld = string.Format("{0} desc,{1}", NorteNor_PhotoAlbums_Album._.ViewCount, NorteNor_PhotoAlbums_Album._.ID);
            }
            else
                qp.Orderfld = string.Format("{0} desc,{1}", NorteNor_PhotoAlbums_Album._.Sort, NorteNor_PhotoAlbums_Album._.ID);
            //分类
            qp = CreateQueryByCategories(qp, ChooseCategories);
            context.Add("DataList", NorteNor_PhotoAlbums_Album.FindAll(qp, out RecordCount));
            // Same pager rule as in BindEffectDataList: only when RecordCount exceeds one page.
            if (RecordCount > qp.PageSize)
            {
                context.Add("Pager", new Pager(qp.PageIndex, qp.PageSize, ModuleId, RecordCount, false).CreateHtml());
            }
            else
            {
                context.Add("Pager", "");
            }
            context.Add("PageIndex", PageIndex);
            context.Add("LoadDisplay", tf.ViewEffectSettingT<int>("LoadDisplay", DisplaySize));
            context.Add("PageSize", DisplaySize);
            context.Add("RecordCount", RecordCount);
            context.Add("AlbumSequence", AlbumSequence);
            context.Add("ChooseCategories", ChooseCategories);

            liContent.Text = HttpUtility.HtmlDecode(ViewTemplate(XmlDB, "Effect.html", context, tf));
        }
        /// <summary>
        /// 专辑分类数据列表
        /// </summary>
        /// <param name="XmlDB"></param>
        public void BindCategoryDataList(XmlDBEntity XmlDB)
        {
            var context = new Hashtable();
            var tf = new TemplateFormat(this);
            int RecordCount = 0;
            var qp = new QueryParam();
            // Categories come sorted by their Sort column, descending.
            qp.Orderfld = "Sort";
            qp.OrderType = (int)EnumOrderType.Desc;
            // A fixed page size of 999 puts up to 999 categories on one page; no pager is built
            // and the count returned in RecordCount is not used.
            qp.PageSize = 999;
            qp.Where.Add(new SearchParam("ModuleId", Settings_ModuleID, SearchType.Equal));
            context.Add("DataList", NorteNor_PhotoAlbums_Categorys.FindAll(qp, out RecordCount));
            liContent.Text = HttpUtility.HtmlDecode(ViewTemplate(XmlDB, "Effect.html", context, tf));
        }
        /// <summary>
        /// 绑定归档列表
        /// </summary>
        /// <param name="XmlDB"></param>
        public void BindArchiveDataList(XmlDBEntity XmlDB)
        {
            var context = new Hashtable();
            var tf = new TemplateFormat(this);
            var archives = new List<NorteNor_PhotoAlbums_Archive>();
            // Walks back month by month from the current one, at most 100 months, running one
            // count query per month. It stops early once DisplaySize non-empty months are
            // collected; with an unlimited DisplaySize all 100 queries run.
            for (var i = 0; i < 100; i++)
            {
                var am = new NorteNor_PhotoAlbums_Archive();
                // i = 0 is the current month, i = 1 the previous one, and so on; AddMonths carries
                // across year boundaries.
                var xdate = DateTime.Now.AddMonths(-i);
                am.Year = xdate.Year;
                am.Month = xdate.Month;
                var qp = new QueryParam();
                var strDate = "M/d/yyyy";

                // Lower bound is the first day of the month at midnight, built as an en-US
                // "M/d/yyyy" string, e.g. month 3 gives "3/1/" followed by the year.
                qp.Where.Add(new SearchParam("PublishTime", DateTime.ParseExact(string.Format("{0}/{1}/{2}", am.Month, 1, am.Year), strDate, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), System.Globalization.DateTimeStyles.AllowWhiteSpaces), SearchType.GtEqual));
                // Upper bound is midnight on the first day of the next month; taking month and
                // year from xdate.AddMonths(1) turns December into January of the following year.
                // The inclusive LtEqual also counts an album published exactly at that instant.
                qp.Where.Add(new SearchParam("PublishTime", DateTime.ParseExact(string.Format("{0}/{1}/{2}", xdate.AddMonths(1).Month, 1, xdate.AddMonths(1).Year), strDate, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), System.Globalization.DateTimeStyles.AllowWhiteSpaces), SearchType.LtEqual));
                qp.Where.Add(new SearchParam("ModuleId", Settings_ModuleID, SearchType.Equal));
                qp.Where.Add(new SearchParam("Status", (int)EnumAlbumStatus.Published, SearchType.Equal));
                am.QuoteCount = NorteNor_PhotoAlbums_Album.FindCount(qp);
                // Months with no albums are skipped and do not count toward DisplaySize.
                if (am.QuoteCount > 0)
                {
                    archives.Add(am);
                    if (archives.Count >= DisplaySize)
                    {
                        break;
                    }
                }
            }
            context.Add("DataList", archives);

            liContent.Text = HttpUtility.HtmlDecode(ViewTemplate(XmlDB, "Effect.html", context, tf));

        }
        /// <summary>
        /// 绑定标签库列表
        /// </summary>
        /// <param name="XmlDB"></param>
        public void BindTagsDataList(XmlDBEntity XmlDB)
        {
            var context = new Hashtable();
            var tf = new TemplateFormat(this);

            var sb = new System.Text.StringBuilder();
            var dal = DAL.Create(NorteNor_PhotoAlbums_Tags.Meta.ConnName);
            // The SQL is built as text: TOP N uses DisplaySize, or 99 when unlimited, and the
            // table name comes from the entity metadata. ORDER BY newid() in SQL Server gives a
            // different random selection on each execution.
            sb.AppendFormat("Select top {0} * From {1} Where ModuleId = {2} Order By newid() desc", DisplaySize == Int32.MaxValue ? 99 : DisplaySize, NorteNor_PhotoAlbums_Tags.Meta.TableName, Settings_ModuleID);
            bool EnableCache = dal.EnableCache;
            // Caching is switched off for this query so a cached result does not repeat the same
            // random tags; the previous setting is restored right after the select.
            dal.EnableCache = false;
            context.Add("DataList", NorteNor_PhotoAlbums_Tags.LoadData(dal.Select(sb.ToString(), NorteNor_PhotoAlbums_Tags.Meta.TableName)));
            dal.EnableCache = EnableCache;

            liContent.Text = HttpUtility.HtmlDecode(ViewTemplate(XmlDB, "Effect.html", context, tf));
        }
        /// <summary>
        /// 绑定日历数据列表
        /// </summary>
        /// <param name="XmlDB">数据文件</param>
        public void BindCalendarDataList(XmlDBEntity XmlDB)
        {
            var context = new Hashtable();
            var tf = new TemplateFormat(this);
            // Each access to Search_Calendar re-parses the request, so the three parts are read in
            // three separate evaluations; they give the template its starting date.
            context.Add("start_year", Search_Calendar.Year);
            context.Add("start_month", Search_Calendar.Month);
            context.Add("start_day", Search_Calendar.Day);

            // Calendar data covers the whole source module, independent of the selected date.
            context.Add("DataList", NorteNor_PhotoAlbums_Album.FindCalendars(Settings_ModuleID));
            liContent.Text = HttpUtility.HtmlDecode(ViewTemplate(XmlDB, "Effect.html", context, tf));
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

                // The block renders only when Settings_ModuleID is set (non-zero) and differs from
                // this module's own id; otherwise the no-setting message is shown.
                if (ModuleId != Settings_ModuleID && Settings_ModuleID != 0)
                {
                    if (!string.IsNullOrEmpty(Settings_EffectName))
                    {
                        if (!string.IsNullOrEmpty(Settings_EffectThemeName))
                        {
                            XmlDBEntity XmlDB = Setting_EffectDB;

                            if (XmlDB != null && !String.IsNullOrEmpty(XmlDB.Name))
                            {
                                // The Bind methods run only on the first request; on a postback
                                // none of them runs.
                                if (!IsPostBack)
                                {
                                    if (!String.IsNullOrEmpty(XmlDB.DataListOption))
                                    {
                                        // DataListOption is compared in lower case; an
                                        // unrecognised value binds nothing and liContent keeps
                                        // whatever Text it already had.
                                        if (XmlDB.DataListOption.ToLower() == "effect")
                                        {
                                            BindEffectDataList(XmlDB);
                                        }
                                        else if (XmlDB.DataListOption.ToLower() == "category")
                                        {
                                            BindCategoryDataList(XmlDB);
                                        }
                                        else if (XmlDB.DataListOption.ToLower() == "archive")
                                        {
                                            BindArchiveDataList(XmlDB);
                                        }
                                        else if (XmlDB.DataListOption.ToLower() == "calendar")
                                        {
                                            BindCalendarDataList(XmlDB);
                                        }
                                        else if (XmlDB.DataListOption.ToLower() == "tags")
                                        {
                                            BindTagsDataList(XmlDB);
                                        }
                                        else if (XmlDB.DataListOption.ToLower() == "rankinglist")
                                        {
                                            BindAlbumDataList(XmlDB);
                                        }
                                    }
                                }
                                // The stylesheet is registered under the key "effect_theme" with
                                // the path ModulePath +
                                // "Effects/{effect}/Themes/{theme}/Style.css", on postbacks as
                                // well as on first load.
                                string StyleKey = string.Format("{0}_{1}", Settings_EffectName, Settings_EffectThemeName);
                                string StylePath = string.Format("{0}Effects/{1}/Themes/{2}/Style.css", ModulePath, Settings_EffectName, Settings_EffectThemeName);
                                BindStyleFile(StyleKey, StylePath);
                                BindXmlDBToPage(XmlDB, "Effect");
                            }
                            else
                            {
                                liContent.Text = ViewNoTemplate();
                            }
                        }
                        else
                        {
                            liContent.Text = ViewNoTemplate();
                        }
                    }
                    else
                    {
                        liContent.Text = ViewNoTemplate();
                    }

                }
                else
                {
                    liContent.Text = ViewNoSettingBind();
                }

            }
            catch (Exception ex)
            {
                // Any exception from binding, including the date and number parsing above, is
                // handed to the platform's module load exception handling.
                Exceptions.ProcessModuleLoadException(this, ex);
            }
        }
        #endregion

        #region Search
        /// <summary>
        /// Changes the passed QueryParam in place and returns that same instance; callers assign
        /// the result back only for readability.
        /// </summary>
        public QueryParam CreateQueryByCategories(QueryParam qp, string ChooseCategories)
        {
            if (!String.IsNullOrEmpty(ChooseCategories))
            {
                // Resolves the chosen category ids to the related album ids as one string used for
                // an IN clause.
                var RelationIDs = NorteNor_PhotoAlbums_Category_Relationships.FindAlbumIDsByCategoryIDs(ChooseCategories);

                if (!String.IsNullOrEmpty(RelationIDs))
                {
                    // Restricts the albums to those related to at least one chosen category.
                    qp.Where.Add(new SearchParam("ID", RelationIDs, SearchType.In));
                }
                else
                {
                    // Categories were chosen but none has related albums, so the filter ID = 0 is
                    // added and only a row with ID 0 could match.
                    qp.Where.Add(new SearchParam("ID", 0, SearchType.Equal));
                }
            }

            return qp;
        }
        #endregion
    }
}
