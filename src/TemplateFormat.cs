/*
 * Turns album, photo, category, tag, archive, comment and user data into strings, links and small
 * HTML fragments for the photo album module's display templates, working from either a module
 * context (basePortalModule) or a page context (BasePage). The settings, portal settings, module
 * path and tab properties use the module when its ModuleId is above zero and fall back to the page
 * otherwise, and most other members read baseModule directly. Links are built with DotNetNuke's
 * NavigateURL or point at the module's Resource_Service.aspx handler, and text lookups go through
 * ViewResourceText and DotNetNuke Localization. ViewButton must be assigned before the raw HTML
 * button and search box helpers are called, because they read its IDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Xml.Serialization;

using System.IO;



using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Services.FileSystem;
using DotNetNuke.Services.Localization;
using System.Web.UI.WebControls;
using System.Threading;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 模块的视图的模板格式化
    /// </summary>
    public class TemplateFormat
    {
        /// <summary>
        /// 基本模块页面 of NorteNor_PhotoAlbums
        /// </summary>
        private basePortalModule baseModule = new basePortalModule();

        /// <summary>
        /// 继承自DotNetNuke.Entities.Modules.PortalModuleBase 的上级页面
        /// </summary>
        private BasePage basePage = new BasePage();

        /// <summary>
        /// 构造
        /// </summary>
        public TemplateFormat()
        {
        }

        /// <summary>
        /// 构造 (模块)
        /// </summary>
        /// <param name="_base"></param>
        public TemplateFormat(basePortalModule _base)
        {
            // Storing the module replaces the default instance. The module-or-page choice made by
            // the properties below depends on this instance having a ModuleId above zero.
            baseModule = _base;
        }

        /// <summary>
        /// 构造 (页面)
        /// </summary>
        /// <param name="_base"></param>
        public TemplateFormat(BasePage _base)
        {
            // Only the page is replaced here, so baseModule keeps its default instance. The
            // properties below use the page unless that default instance reports a ModuleId above
            // zero, and members that read baseModule directly still use the default instance.
            basePage = _base;
        }

        /// <summary>
        /// 当前模块的基本配置
        /// </summary>
        private Hashtable _PhotoAlbums_Settings = new Hashtable();

        /// <summary>
        /// 获取或设置 当前模块基本配置
        /// </summary>
        public Hashtable PhotoAlbums_Settings
        {
            get
            {
                // The settings are fetched again whenever the cached table is null or empty. A
                // source that returns an empty table is therefore asked again on every read
                // instead of being cached.
                if (_PhotoAlbums_Settings == null || _PhotoAlbums_Settings.Count <= 0)
                {
                    // The module is used when it is non-null and its ModuleId is above zero, and
                    // the page's settings are used otherwise. The same test decides every property
                    // here that can come from either context.
                    _PhotoAlbums_Settings = (baseModule != null && baseModule.ModuleId > 0) ? baseModule.PhotoAlbums_Settings : basePage.PhotoAlbums_Settings;
                }

                return _PhotoAlbums_Settings;
            }
        }

        /// <summary>
        /// 获取当前站点基本配置
        /// </summary>
        private PortalSettings _PhotoAlbums_PortalSettings = null;

        /// <summary>
        /// 获取 当前站点基本配置
        /// </summary>
        public PortalSettings PhotoAlbums_PortalSettings
        {
            get
            {
                // A cached value whose PortalId is below zero counts as not yet loaded and is
                // fetched again.
                if (_PhotoAlbums_PortalSettings == null || _PhotoAlbums_PortalSettings.PortalId < 0)
                {
                    _PhotoAlbums_PortalSettings = (baseModule != null && baseModule.ModuleId > 0) ? baseModule.PortalSettings : basePage.PortalSettings;
                }

                return _PhotoAlbums_PortalSettings;
            }
        }

        /// <summary>
        /// Server button whose UniqueID and ClientID are reused by the raw HTML buttons and by the
        /// search box's Enter-key handler, so their postbacks are raised on this control. It must
        /// be set before those helpers run, because they read it without a null check.
        /// </summary>
        private Button _ViewButton;

        public Button ViewButton
        {
            get { return _ViewButton; }
            set { _ViewButton = value; }
        } 

      

        private string _ThemeXmlName = string.Empty;
         
        public string ThemeXmlName
        {
            get { return _ThemeXmlName; }
            set { _ThemeXmlName = value; }
        }

        private PlaceHolder _PhContent = new PlaceHolder();
         
        public PlaceHolder PhContent
        {
            get { return _PhContent; }
            set { _PhContent = value; }
        }


        /// <summary>
        /// 获取 模块路径
        /// </summary>
        public string ModulePath
        {
            get
            {
                // Nothing is cached here, so the choice between module and page is made again on
                // every read.
                return (baseModule != null && baseModule.ModuleId > 0) ? baseModule.ModulePath : basePage.ModulePath;
            }
        }

        /// <summary>
        /// 获取 Url的调用的模块的ID
        /// </summary>
        public int Settings_TabID
        {
            get
            {
                // Tab that most generated links navigate to. The GoUrl overloads and the thumbnail
                // handler URLs read this value.
                return (baseModule != null && baseModule.ModuleId > 0) ? baseModule.Settings_TabID : basePage.Settings_TabID;
            }
        }

        /// <summary>
        /// 格式化标题
        /// </summary>
        /// <param name="Title"></param>
        /// <param name="DefaultValue"></param>
        /// <returns></returns>
        public string ViewTitle(string Title, string DefaultValue)
        {
            // Same lookup as ViewResourceText, which uses the module's LocalResourceFile and the
            // ".Text" key suffix.
            return ViewResourceText(Title, DefaultValue);
        }

        /// <summary>
        /// 格式化显示内容
        /// </summary>
        /// <returns></returns>
        public string ViewContent(string FieldName, NorteNor_PhotoAlbums_Album DataItem)
        {
            // An item that is null or has an ID of zero or below yields an empty string. So does a
            // field whose indexer value is null.
            if (DataItem != null && DataItem.ID > 0)
            {
                if (DataItem[FieldName] != null)
                {
                    // Convert.ToString formats numbers and dates read through the entity indexer
                    // with the current culture.
                    return Convert.ToString(DataItem[FieldName]);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 格式化显示内容
        /// </summary>
        /// <param name="Lenght">长度</param>
        /// <returns></returns>
        public string ViewContent(string FieldName, NorteNor_PhotoAlbums_Album DataItem, int Lenght)
        {
            // The suffix defaults to "...".
            return ViewContent(FieldName, DataItem, Lenght, "...");
        }

        /// <summary>
        /// 格式化显示内容
        /// </summary>
        /// <param name="FieldName">字段名字</param>
        /// <param name="DataItem">实体</param>
        /// <param name="Lenght">显示的长度</param>
        /// <param name="Suffix">后继内容</param>
        /// <returns></returns>
        public string ViewContent(string FieldName, NorteNor_PhotoAlbums_Album DataItem, int Lenght, string Suffix)
        {
            string _Value = ViewContent(FieldName, DataItem);
            // The full text comes from the two-argument ViewContent, so a missing field is already
            // empty before WebHelper.leftx cuts it to Lenght and adds Suffix.
            return WebHelper.leftx(_Value, Lenght, Suffix);
        } 
        /// <summary>
        /// 格式化时间显示
        /// </summary>
        /// <param name="TimeFormat">显示格式</param>
        /// <returns></returns>
        public string ViewDateTime(string FieldName, NorteNor_PhotoAlbums_Album DataItem, string TimeFormat)
        {
            string _Time = ViewContent(FieldName, DataItem);

            // TryParse overwrites DateTime.Now in every case; the initial value only satisfies
            // definite assignment.
            DateTime _FormatTime = DateTime.Now;
            // Parsing uses the current culture. An empty field or text that cannot be parsed gives
            // an empty string instead of a formatted date, and TimeFormat is a standard .NET date
            // format string.
            if (DateTime.TryParse(_Time, out _FormatTime))
                return _FormatTime.ToString(TimeFormat);
            else
                return string.Empty;
        }

        /// <summary>
        /// 格式化摘要或者摘要
        /// </summary>
        /// <param name="DataItem">实体</param>
        /// <param name="Length">长度</param>
        /// <returns></returns>
        public string ViewSummary(NorteNor_PhotoAlbums_Album DataItem, int Length)
        {
            // The suffix is empty, so nothing is appended to the truncated text.
            return ViewSummary(DataItem, Length, "");
        }

        /// <summary>
        /// 格式化摘要或者摘要
        /// </summary>
        /// <param name="DataItem">实体</param>
        /// <param name="Length">长度</param>
        /// <returns></returns>
        public string ViewSummary(NorteNor_PhotoAlbums_Album DataItem, int Length, string Suffix)
        {
            string _Value = string.Empty;
            // DataItem is read without a null check, so a null album throws NullReferenceException
            // here.
            if (!string.IsNullOrEmpty(DataItem.Summary))
            {
                _Value = WebHelper.leftx(DataItem.Summary, Length, Suffix);
            }
            else if (!string.IsNullOrEmpty(DataItem.ContentText))
            {
                // ContentText is HTML-decoded before Common.LostHTML runs, so encoded markup such
                // as &lt;b&gt; becomes a real tag first and is stripped with the rest. A non-empty
                // Summary is truncated as it stands, without stripping.
                _Value = Common.LostHTML(HttpUtility.HtmlDecode(DataItem.ContentText));
                _Value = WebHelper.leftx(_Value, Length, Suffix);
            }
            // The result is empty when both Summary and ContentText are empty.
            return _Value;
        }


        /// <summary>
        /// 格式化显示内容
        /// </summary>
        /// <returns></returns>
        public string ViewContent(string FieldName, NorteNor_PhotoAlbums_Photo DataItem)
        {
            // Same rules as the album overload: a null photo, an ID of zero or below, or a null
            // field value gives an empty string.
            if (DataItem != null && DataItem.ID > 0)
            {
                if (DataItem[FieldName] != null)
                {
                    return Convert.ToString(DataItem[FieldName]);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 格式化显示内容
        /// </summary>
        /// <param name="Lenght">长度</param>
        /// <returns></returns>
        public string ViewContent(string FieldName, NorteNor_PhotoAlbums_Photo DataItem, int Lenght)
        {
            // The suffix defaults to "...".
            return ViewContent(FieldName, DataItem, Lenght, "...");
        }

        /// <summary>
        /// 格式化显示内容
        /// </summary>
        /// <param name="FieldName">字段名字</param>
        /// <param name="DataItem">实体</param>
        /// <param name="Lenght">显示的长度</param>
        /// <param name="Suffix">后继内容</param>
        /// <returns></returns>
        public string ViewContent(string FieldName, NorteNor_PhotoAlbums_Photo DataItem, int Lenght, string Suffix)
        {
            string _Value = ViewContent(FieldName, DataItem);
            // Missing fields are already empty before WebHelper.leftx truncates the text and
            // appends Suffix.
            return WebHelper.leftx(_Value, Lenght, Suffix);
        }
        /// <summary>
        /// 格式化时间显示
        /// </summary>
        /// <param name="TimeFormat">显示格式</param>
        /// <returns></returns>
        public string ViewDateTime(string FieldName, NorteNor_PhotoAlbums_Photo DataItem, string TimeFormat)
        {
            string _Time = ViewContent(FieldName, DataItem);

            DateTime _FormatTime = DateTime.Now;
            // Uses the current culture; text that cannot be parsed returns an empty string.
            if (DateTime.TryParse(_Time, out _FormatTime))
                return _FormatTime.ToString(TimeFormat);
            else
                return string.Empty;
        }

        /// <summary>
        /// 格式化摘要或者摘要
        /// </summary>
        /// <param name="DataItem">实体</param>
        /// <param name="Length">长度</param>
        /// <returns></returns>
        public string ViewSummary(NorteNor_PhotoAlbums_Photo DataItem, int Length)
        {
            // The suffix is empty, so nothing is appended to the truncated text.
            return ViewSummary(DataItem, Length, "");
        }

        /// <summary>
        /// 格式化摘要或者摘要
        /// </summary>
        /// <param name="DataItem">实体</param>
        /// <param name="Length">长度</param>
        /// <returns></returns>
        public string ViewSummary(NorteNor_PhotoAlbums_Photo DataItem, int Length, string Suffix)
        {
            string _Value = string.Empty;
            // Photos have no Summary. A non-empty ContentText is truncated; otherwise the photo's
            // Name is returned whole, with no length limit and no suffix.
            if (!string.IsNullOrEmpty(DataItem.ContentText))
            {
                _Value = WebHelper.leftx(DataItem.ContentText, Length, Suffix);
            }
            else
            {
                _Value = DataItem.Name;
            }
            return _Value;
        }


        /// <summary>
        /// 格式化查看文章的评论数量
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        public int ViewCommentCount(NorteNor_PhotoAlbums_Album DataItem)
        {
            // A null album, or one with an ID of zero or below, returns zero without querying
            // comments.
            int _Value = 0;
            if (DataItem != null && DataItem.ID > 0)
            {
                // The count comes from NorteNor_PhotoAlbums_Comments.FindEffectiveCount for this
                // album ID.
                _Value = NorteNor_PhotoAlbums_Comments.FindEffectiveCount(DataItem.ID);
            }
            return _Value;
        }

        /// <summary>
        /// 获取照片实体
        /// </summary>
        /// <returns></returns>
        public List<NorteNor_PhotoAlbums_Photo> ViewPhotoList(NorteNor_PhotoAlbums_Album DataItem)
        {
            // The album is passed straight to GetPhotosByAlbum, including when it is null.
            return NorteNor_PhotoAlbums_Photo.GetPhotosByAlbum(DataItem);
        }

        public string ViewTitleToJson(List<NorteNor_PhotoAlbums_Album> DataList)
        {
            // Builds the inside of a JavaScript array literal without the brackets. For example,
            // titles "A", "" and "B's" give 'A','B\'s'.
            StringBuilder JsonString = new StringBuilder();
            foreach (NorteNor_PhotoAlbums_Album Entity in DataList)
            {
                // Empty and null titles are skipped. The length check adds commas only between
                // entries that are kept, so there is no leading or trailing comma.
                if (!string.IsNullOrEmpty(Entity.Title))
                {
                    if (JsonString.Length > 0)
                    {
                        JsonString.Append(",");
                    }
                    // Single and double quotes get a backslash so each title stays inside its
                    // single-quoted literal.
                    JsonString.AppendFormat("'{0}'", Entity.Title.Replace("'", "\\'").Replace("\"", "\\\""));
                }
            }
            return JsonString.ToString();
        }


        public string ViewTitleToJson(List<NorteNor_PhotoAlbums_Photo> DataList)
        {
            // Same output shape as the album overload, built from photo names instead of titles.
            StringBuilder JsonString = new StringBuilder();
            foreach (NorteNor_PhotoAlbums_Photo Entity in DataList)
            {
                if (!string.IsNullOrEmpty(Entity.Name))
                {
                    if (JsonString.Length > 0)
                    {
                        JsonString.Append(",");
                    }
                    JsonString.AppendFormat("'{0}'", Entity.Name.Replace("'", "\\'").Replace("\"", "\\\""));
                }
            }
            return JsonString.ToString();
        }
        /// <summary>
        /// 获取文章链接
        /// </summary>
        /// <param name="UrlValue"></param>
        /// <returns></returns>
        public string ViewLinkUrl(string UrlValue)
        {
            string _LinkUrl = string.Empty;
            // Null or empty input returns an empty string.
            if (!string.IsNullOrEmpty(UrlValue))
            {
                // 按照文件处理
                if (UrlValue.IndexOf("FileID", StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    // A value containing "FileID" (matched ignoring case), such as "FileID=12", is
                    // treated as a portal file. The "FileID=" prefix is removed, the rest is
                    // parsed as the file ID, and the file is looked up in baseModule's portal.
                    FileController _FileController = new FileController();
                    DotNetNuke.Services.FileSystem.FileInfo _fileInfo = _FileController.GetFileById(System.Convert.ToInt32(UrlValue.Replace("FileID=", "")), baseModule.PortalId);

                    // The link is HomeDirectory, then the file's folder, then the URL-path-encoded
                    // file name, all joined with no separator added.
                    _LinkUrl = string.Format("{0}{1}{2}", PhotoAlbums_PortalSettings.HomeDirectory, _fileInfo.Folder, baseModule.Server.UrlPathEncode(_fileInfo.FileName));
                }
                else
                {
                    if (UrlValue.IndexOf("TabID", StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        // A value such as "TabID=5" becomes a NavigateURL link to that tab. Any
                        // other value is returned unchanged.
                        _LinkUrl = DotNetNuke.Common.Globals.NavigateURL(System.Convert.ToInt32(UrlValue.Replace("TabID=", "")));
                    }
                    else
                    {
                        _LinkUrl = UrlValue;
                    }
                }
            }
            return _LinkUrl;
        }

        #region 读取 Go 文章的连接

      


        /// <summary>
        /// 获取模块页面的链接路径
        /// </summary>
        /// <returns></returns>
        public string GoUrl()
        {
            // Link to the configured tab with no query parameters.
            return DotNetNuke.Common.Globals.NavigateURL(Settings_TabID);
        }

        /// <summary>
        /// 获取相册的链接路径
        /// </summary>
        /// <param name="AlbumID">相册编号</param>
        /// <returns></returns>
        public string GoUrl(int AlbumID)
        {
            // Adds "ID=<AlbumID>" to the tab link. GoUrl for an album falls back to this form when
            // friendly URLs are switched off.
            return DotNetNuke.Common.Globals.NavigateURL(Settings_TabID, "", new string[]{
                        "ID=" + AlbumID.ToString() 
                });
        }

        /// <summary>
        /// 获取标签的链接路径
        /// </summary>
        /// <param name="DataItem">实体,有文章自动搜索</param>
        /// <returns></returns>
        public string GoUrl(NorteNor_PhotoAlbums_Album DataItem )
        {
            // "javascript:;" is the do-nothing link returned for a null album or one without a
            // positive ID.
            string goUrl = "javascript:;";

            if (DataItem != null && DataItem.ID > 0)
            {
                // A missing or empty PhotoAlbums_FriendlyUrl setting counts as Yes. Any other
                // value is converted to an integer and cast to EnumYesNo.
                EnumYesNo _FriendlyUrl = (PhotoAlbums_Settings["PhotoAlbums_FriendlyUrl"] != null
                    && !string.IsNullOrEmpty(PhotoAlbums_Settings["PhotoAlbums_FriendlyUrl"].ToString()))
                    ? (EnumYesNo)Convert.ToInt32(PhotoAlbums_Settings["PhotoAlbums_FriendlyUrl"]) : EnumYesNo.Yes;
                if (_FriendlyUrl == EnumYesNo.Yes)
                {
                    // The friendly-URL builder receives whichever context owns the module,
                    // following the same module-over-page rule as the properties above.
                    if (baseModule != null && baseModule.ModuleId > 0)
                    {
                        goUrl = CommonFriendlyUrls.ArticleFriendlyUrl(DataItem, baseModule);
                    }
                    else
                    {
                        goUrl = CommonFriendlyUrls.ArticleFriendlyUrl(DataItem, basePage);
                    }
                }
                else
                    goUrl = GoUrl(DataItem.ID);
            }
            return goUrl;
        }
        /// <summary>
        /// 获取标签的链接路径
        /// </summary>
        /// <param name="DataItem">实体,有文章自动搜索</param>
        /// <returns></returns>
        public string GoUrl(NorteNor_PhotoAlbums_Photo DataItem)
        {
            // "javascript:;" is returned for a null photo or one without a positive ID.
            string goUrl = "javascript:;";

            if (DataItem != null && DataItem.ID > 0)
            {
                EnumYesNo _FriendlyUrl = (PhotoAlbums_Settings["PhotoAlbums_FriendlyUrl"] != null
                    && !string.IsNullOrEmpty(PhotoAlbums_Settings["PhotoAlbums_FriendlyUrl"].ToString()))
                    ? (EnumYesNo)Convert.ToInt32(PhotoAlbums_Settings["PhotoAlbums_FriendlyUrl"]) : EnumYesNo.Yes;
                if (_FriendlyUrl == EnumYesNo.Yes)
                {
                    // Photos link to their album. RelationID is looked up as an album ID and the
                    // result is passed to the album overload, which returns "javascript:;" when it
                    // gets null or an album without a positive ID.
                    NorteNor_PhotoAlbums_Album _Album = NorteNor_PhotoAlbums_Album.FindByID(DataItem.RelationID);
                    goUrl = GoUrl(_Album);
                }
                else
                {
                    // With friendly URLs switched off, the link is the tab plus "ID=<RelationID>".
                    goUrl = GoUrl(DataItem.RelationID);
                }
            }

            return goUrl;
        }

        /// <summary>
        /// 获取标签的链接路径
        /// </summary>
        /// <param name="DataItem">实体,有文章自动搜索</param>
        /// <returns></returns>
        public string GoUrl(NorteNor_PhotoAlbums_Tags DataItem)
        {
           // The tag text is URL-encoded into the SearchTag parameter. This overload reads
           // baseModule's Settings_TabID directly, with no page fallback.
           return DotNetNuke.Common.Globals.NavigateURL(baseModule.Settings_TabID, "", new string[]{
                        "SearchTag=" + HttpUtility.UrlEncode(DataItem.ContentText) 
                });
           
        }

        /// <summary>
        /// 获取归档的链接路径
        /// </summary>
        /// <param name="DataItem">实体,有文章自动搜索</param>
        /// <returns></returns>
        public string GoUrl(NorteNor_PhotoAlbums_Archive DataItem)
        {

            // Archive links carry "Archive=<Year>-<Month>" with an unpadded month, so month 3 ends
            // in "-3". ViewArchiveClass and the archive overload of GoRssUrl build the same key.
            return DotNetNuke.Common.Globals.NavigateURL(baseModule.Settings_TabID, "", new string[]{
                        string.Format("Archive={0}-{1}",DataItem.Year,DataItem.Month) 
                });
        }


        /// <summary>
        /// 获取分类的链接路径
        /// </summary>
        /// <param name="DataItem">实体,有文章自动搜索</param>
        /// <returns></returns>
        public string GoUrl(NorteNor_PhotoAlbums_Categorys DataItem)
        {
            // "javascript:;" is returned for a null category or one without a positive ID.
            string goUrl = "javascript:;";

            if (DataItem != null && DataItem.ID > 0)
            {
                EnumYesNo _FriendlyUrl = (PhotoAlbums_Settings["PhotoAlbums_FriendlyUrl"] != null
                    && !string.IsNullOrEmpty(PhotoAlbums_Settings["PhotoAlbums_FriendlyUrl"].ToString()))
                    ? (EnumYesNo)Convert.ToInt32(PhotoAlbums_Settings["PhotoAlbums_FriendlyUrl"]) : EnumYesNo.Yes;
                // With friendly URLs on, CommonFriendlyUrls builds the link from the owning
                // context. With them off, the link is the module or page tab plus
                // "CategoryID=<ID>", the same parameter the parameterless GoRssUrl reads back.
                if (_FriendlyUrl == EnumYesNo.Yes)
                {
                    if (baseModule != null && baseModule.ModuleId > 0)
                    {
                        goUrl = CommonFriendlyUrls.CategoryFriendlyUrl(DataItem, baseModule);
                    }
                    else
                    {
                        goUrl = CommonFriendlyUrls.CategoryFriendlyUrl(DataItem, basePage);
                    }
                }
                else
                    goUrl = DotNetNuke.Common.Globals.NavigateURL(
                            (baseModule != null && baseModule.ModuleId > 0) ? baseModule.Settings_TabID : basePage.Settings_TabID, ""
                            , new string[] { 
                                "CategoryID=" + DataItem.ID.ToString()
                        });
            }
            return goUrl;
        }

        /// <summary>
        /// 获取作者的链接路径
        /// </summary>
        /// <param name="AuthorID">作者编号</param>
        /// <returns></returns>
        public string GoAuthorUrl(int AuthorID)
        {
            // Author links add "Author=<AuthorID>" to baseModule's Settings_TabID.
            return DotNetNuke.Common.Globals.NavigateURL(
                    baseModule.Settings_TabID, ""
                    , new string[] { 
                                "Author=" + AuthorID.ToString()
                        });
        }




        /// <summary>
        /// 获取登录的链接路径
        /// </summary>
        /// <returns></returns>
        public string GoLogin()
        {
            // The current request's raw URL is URL-encoded and passed as the return address, so
            // the user comes back to the same page after signing in.
            return DotNetNuke.Common.Globals.LoginURL(System.Web.HttpUtility.UrlEncode(System.Web.HttpContext.Current.Request.RawUrl), false);
        }

        /// <summary>
        /// 获取CList页面地址
        /// </summary>
        /// <param name="CalendarString"></param>
        /// <returns></returns>
        public string GoCalendarUrl(string CalendarString)
        {
            // The calendar text is URL-encoded into the "Calendar" parameter, which the
            // parameterless GoRssUrl also reads. This NavigateURL overload also passes
            // PhotoAlbums_PortalSettings.
            return DotNetNuke.Common.Globals.NavigateURL(baseModule.Settings_TabID, PhotoAlbums_PortalSettings, "", new string[]{
                        "Calendar=" + HttpUtility.UrlEncode(CalendarString) 
                });
        }

        public string GoFullUrl(string goUrl)
        {
            // goUrl is appended directly after the host that WebHelper.GetHomeUrl returns. A path
            // that starts with "/" therefore gives an absolute http link.
            return string.Format("http://{0}{1}", WebHelper.GetHomeUrl(), goUrl);
        }


        public string GoFullUrl()
        {
            // Only the scheme and the host from WebHelper.GetHomeUrl, with no path.
            return string.Format("http://{0}", WebHelper.GetHomeUrl());
        }

        /// <summary>
        /// 获取编辑文章的链接路径
        /// </summary>
        /// <returns></returns>
        public string GoEditUrl(NorteNor_PhotoAlbums_Album DataItem)
        {

            // Passes "ID", the album ID and "Album" to baseModule.xUrl to get the edit link.
            return baseModule.xUrl("ID", DataItem.ID.ToString(), "Album"); 
        }

        /// <summary>
        /// 获取编辑文章的链接路径
        /// </summary>
        /// <returns></returns>
        public string GoEditUrl(NorteNor_PhotoAlbums_Photo DataItem)
        {
            // Photos are edited through their album. The album-photo link table is queried for the
            // AlbumID of the row whose PhotoID equals this photo's ID.
            QueryParam query = new QueryParam();
            query.ReturnFields = "AlbumID";
            query.Where.Add(new SearchParam("PhotoID", DataItem.ID, SearchType.Equal));
            var AlbumID = Entity<NorteNor_PhotoAlbums_AlbumPhoto>.FindScalar(query);
            // The scalar result is turned into text and sent to xUrl the same way as in the album
            // overload.
            return baseModule.xUrl("ID",AlbumID.ToString(), "Album");
        }

        #region Resource_Service.aspx 资源文件服务器
        /// <summary>
        /// 获取站点地图的地址
        /// </summary>
        /// <returns></returns>
        public string GoSitemapUrl()
        {
            // Sitemap requests go to the module's Resource_Service.aspx handler with
            // Token=Sitemap, plus the module, tab and current user IDs.
            return string.Format("{0}Resource_Service.aspx?ModuleId={1}&Token={2}&TabId={3}&UserId={4}", baseModule.ModulePath, baseModule.Settings_ModuleID, "Sitemap", baseModule.Settings_TabID, baseModule.UserId);
        }

    

        /// <summary>
        /// 获取RSS的地址
        /// </summary>
        /// <returns></returns>
        public string  GoRssUrl(string Search_Text, string Search_Tag, int Search_CategoryID, string Search_Calendar, string Search_Archive)
        {

            // Every filter except the category ID is URL-encoded. An empty filter still appears as
            // a parameter with a blank value, and category 0 is what the parameterless overload
            // sends when the request has no CategoryID.
            return string.Format("{0}Resource_Service.aspx?ModuleId={1}&Token={2}&TabId={3}&Tag={4}&Category={5}&Calendar={6}&Archive={7}&Search={8}&PortalId={9}&UserId={10}", baseModule.ModulePath, baseModule.Settings_ModuleID, "rss", baseModule.TabId, HttpUtility.UrlEncode(Search_Tag), Search_CategoryID, HttpUtility.UrlEncode(Search_Calendar), HttpUtility.UrlEncode(Search_Archive), HttpUtility.UrlEncode(Search_Text), baseModule.PortalId, baseModule.UserId);
        }

        /// <summary>
        /// 获取RSS的地址
        /// </summary>
        /// <returns></returns>
        public string GoRssUrl()
        {
            // The filters are copied from the current query string, so the feed link matches the
            // list being viewed. Missing parameters become "" or 0.
            string Search_Text = WebHelper.GetStringParam(System.Web.HttpContext.Current.Request, "Search", "");
            string Search_Tag = WebHelper.GetStringParam(System.Web.HttpContext.Current.Request, "Tag", "");
            int Search_CategoryID = WebHelper.GetIntParam(System.Web.HttpContext.Current.Request, "CategoryID", 0);
            string Search_Calendar = WebHelper.GetStringParam(System.Web.HttpContext.Current.Request, "Calendar", "");
            string Search_Archive = WebHelper.GetStringParam(System.Web.HttpContext.Current.Request, "Archive", "");
            return GoRssUrl(Search_Text, Search_Tag, Search_CategoryID, Search_Calendar, Search_Archive);

        }


        /// <summary>
        /// 获取RSS的地址
        /// </summary>
        /// <returns></returns>
        public string GoRssUrl(NorteNor_PhotoAlbums_Categorys DataItem)
        {
            // Feed for one category, with every other filter left blank.
            return GoRssUrl("", "", DataItem.ID, "", "");
        }

        /// <summary>
        /// 获取RSS的地址
        /// </summary>
        /// <returns></returns>
        public string GoRssUrl(NorteNor_PhotoAlbums_Archive DataItem)
        {
            // The archive key is built the same way as in GoUrl for an archive: "<Year>-<Month>".
            return GoRssUrl("", "", 0, "", string.Format("{0}-{1}", DataItem.Year, DataItem.Month));
        }
        #endregion

        #endregion

        /// <summary>
        /// 获取文章连接的目标
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        public string ViewLinkTarget(NorteNor_PhotoAlbums_Album DataItem)
        {
            // The target is "_self" for every album.
            string _Target = "_self";
            return _Target;
        }

        /// <summary>
        /// 获取图片看图插件的设置
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        public string ViewPrettyPhoto(NorteNor_PhotoAlbums_Album DataItem)
        {
            // Returns an empty string for every album.
            string _Photo = string.Empty;

            return _Photo;
        }
        /// <summary>
        /// 获取ICO图片的设置
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        public string ViewPrettyIcon(NorteNor_PhotoAlbums_Album DataItem)
        {
            // Returns "image-link" for every album.
            string _Photo = "image-link";

            return _Photo;
        }

        #region 通用方式

        /// <summary>
        /// 随机生成一个数字
        /// </summary>
        /// <param name="MinMunber">最小的数字</param>
        /// <param name="MaxNumber">最大的数字</param>
        /// <returns></returns>
        public int ViewRandom(int MinMunber, int MaxNumber)
        {
            // new Random() is seeded from the system tick count, so two calls within the same tick
            // would give the same number. The 10 ms pause lets the seed change between
            // back-to-back calls.
            Thread.Sleep(10);
            Random _Random = new Random();
            // MaxNumber is exclusive, so ViewRandom(1, 5) returns 1 to 4. A MinMunber greater than
            // MaxNumber throws ArgumentOutOfRangeException.
            return _Random.Next(MinMunber, MaxNumber);
        }
        #endregion

        #region 数组值获取
        /// <summary>
        /// 获取数组值 无默认值
        /// </summary>
        /// <param name="arr">数组</param>
        /// <param name="ArrIndex">数组索引</param>
        /// <returns></returns>
        public string ViewArrayList(ArrayList arr, int ArrIndex)
        {
            // A null, empty or too-short list returns an empty string. For example, Count 3 with
            // ArrIndex 3 gives "". A negative index passes this check and throws.
            if (arr != null && arr.Count > 0 && arr.Count > ArrIndex)
            {
                return Convert.ToString(arr[ArrIndex]);
            }
            else
                return string.Empty;
        }
        #endregion

        #region 样式8的数量格式化
        /// <summary>
        /// 获取Velocity默认数量限定
        /// </summary>
        /// <param name="arr"></param>
        /// <returns></returns>
        public int ViewEffect6VelocityCount(ArrayList arr, int VelocityCount)
        {
            // Returns the smaller of the list size and the limit: 4 items with a limit of 6 give
            // 4, and 10 items give 6. A null list throws.
            return (arr.Count >= VelocityCount) ? VelocityCount : arr.Count;
        }
        #endregion

        #region 格式化HTML
        /// <summary>
        /// 格式化HTML
        /// </summary>
        /// <param name="ContentHtml"></param>
        /// <returns></returns>
        public string LostHTML(string ContentHtml)
        {
            // Passes the text to Common.LostHTML so templates can strip markup.
            return Common.LostHTML(ContentHtml);
        }
        #endregion




        /// <summary>
        /// 获取分类列表  以逗号
        /// </summary>
        /// <returns></returns>
        public string ViewCategories(NorteNor_PhotoAlbums_Album DataItem)
        {
            // Category links for the album with this ID.
            return ViewCategories(DataItem.ID);
        }


        /// <summary>
        /// 获取分类列表  以逗号
        /// </summary>
        /// <returns></returns>
        public string ViewCategories(NorteNor_PhotoAlbums_Photo DataItem)
        {
            // Photos use their AlbumID, so a photo lists its album's categories.
            return ViewCategories(DataItem.AlbumID);
        }

        /// <summary>
        /// 获取分类列表  以逗号
        /// </summary>
        /// <returns></returns>
        public string ViewCategories(int AlbumID)
        {
            // Each relationship row triggers its own category lookup, so the number of queries
            // grows with the number of categories linked to the album.
            List<NorteNor_PhotoAlbums_Category_Relationships> _List = NorteNor_PhotoAlbums_Category_Relationships.FindAllByAlbumID(AlbumID);

            StringBuilder sb = new StringBuilder();
            foreach (NorteNor_PhotoAlbums_Category_Relationships Reship in _List)
            {
                NorteNor_PhotoAlbums_Categorys _Categorys = NorteNor_PhotoAlbums_Categorys.FindByID(Reship.CategoryID);
                // Rows that point to a category that is missing or has no positive ID are skipped.
                if (_Categorys != null && _Categorys.ID > 0)
                {
                    // Emits comma-separated links. For example, categories Sea and Sky give <a
                    // href="...">Sea</a>, <a href="...">Sky</a>, and the separator is left out
                    // before the first link.
                    sb.AppendFormat("{2}<a href=\"{0}\" >{1}</a>", GoUrl(_Categorys), _Categorys.Name, (sb.Length == 0) ? "" : ", ");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 获取分类列表  以空格
        /// </summary>
        /// <returns></returns>
        public string ViewCategoriesToString(NorteNor_PhotoAlbums_Album DataItem)
        {
            return ViewCategoriesToString(DataItem.ID);
        }

        /// <summary>
        /// 获取分类列表  以空格
        /// </summary>
        /// <returns></returns>
        public string ViewCategoriesToString(int AlbumID)
        {
            // Same lookup as ViewCategories, but the output is plain text.
            List<NorteNor_PhotoAlbums_Category_Relationships> _List = NorteNor_PhotoAlbums_Category_Relationships.FindAllByAlbumID(AlbumID);

            StringBuilder sb = new StringBuilder();
            foreach (NorteNor_PhotoAlbums_Category_Relationships Reship in _List)
            {
                NorteNor_PhotoAlbums_Categorys _Categorys = NorteNor_PhotoAlbums_Categorys.FindByID(Reship.CategoryID);
                if (_Categorys != null && _Categorys.ID > 0)
                {
                    // Names are separated by single spaces after FormatSpecialCharacter removes
                    // symbols and spaces, so each category becomes a single token.
                    sb.AppendFormat("{0}{1}", (sb.Length == 0) ? "" : " ", FormatSpecialCharacter(_Categorys.Name));
                }
            }
            return sb.ToString();
        }

        public List<NorteNor_PhotoAlbums_Categorys> ViewAllCategories()
        {
            int TotalRecords = 0;
            QueryParam query = new QueryParam();
            // Categories are sorted by Sort in ascending order and limited to the module given by
            // Settings_ModuleID.
            query.Orderfld = "Sort";
            query.OrderType = (int)EnumOrderType.Ascending;

            query.Where.Add(new SearchParam("ModuleId", baseModule.Settings_ModuleID, SearchType.Equal));
           
            List<NorteNor_PhotoAlbums_Categorys> enList = Entity<NorteNor_PhotoAlbums_Categorys>.FindAll(query, out TotalRecords);

            // A made-up "All" entry is inserted first. Its ID stays at the new entity's value, and
            // when that value is not above zero the ID filter below is skipped, so it counts every
            // qualifying album.
            NorteNor_PhotoAlbums_Categorys en = new NorteNor_PhotoAlbums_Categorys();
            en.Name = "All";
            enList.Insert(0, en);
            for (int i = 0; i < enList.Count; i++)
            {
                // Each entry gets its own count query, so N categories cost at least N + 2
                // queries: the list query plus N + 1 counts.
                QueryParam query2 = new QueryParam();
               
                query2.Where.Add(new SearchParam("ModuleId", baseModule.Settings_ModuleID, SearchType.Equal));

                // Only albums with status 公开 and a PublishTime not later than now are counted, so
                // scheduled and non-public albums are left out of every total.
                query2.Where.Add(new SearchParam("Status", (int)NorteNor_PhotoAlbums_ArticleStatus.公开, SearchType.Equal));

                query2.Where.Add(new SearchParam("PublishTime", DateTime.Now, SearchType.LtEqual));

                if (enList[i].ID > 0)
                {
                    // A real category limits the count to the album IDs from BuilderAlbumIDs,
                    // applied with an In filter.
                    query2.Where.Add(new SearchParam("ID", NorteNor_PhotoAlbums_Category_Relationships.BuilderAlbumIDs(enList[i].ID), SearchType.In));
                }
                // Each count is stored in the entry's ArticleCount, so the "All" entry ends up
                // holding the total for the module.
                enList[i].ArticleCount = Entity<NorteNor_PhotoAlbums_Album>.FindCount(query2);

            }
            return enList;
        }

        /// <summary>
        /// 获取所有分类列表
        /// </summary>
        /// <returns></returns>
        public List<NorteNor_PhotoAlbums_Categorys> ViewAllCategoriesSimple()
        {
            int TotalRecords = 0;
            QueryParam query = new QueryParam();
            query.Orderfld = "Sort";
            query.OrderType = (int)EnumOrderType.Ascending;


            query.Where.Add(new SearchParam("ModuleId", baseModule.Settings_ModuleID, SearchType.Equal));
          
            // Same query as ViewAllCategories, but without the "All" entry and without counts.
            List<NorteNor_PhotoAlbums_Categorys> enList = Entity<NorteNor_PhotoAlbums_Categorys>.FindAll(query, out TotalRecords);

            return enList;
        }

        /// <summary>
        /// 获取所有分类列表
        /// </summary>
        /// <returns></returns>
        public List<NorteNor_PhotoAlbums_Categorys> ViewAllCategoriesSimple(string ChooseCategories)
        {
            int TotalRecords = 0;
            QueryParam query = new QueryParam();
            query.Orderfld = "Sort";
            query.OrderType = (int)EnumOrderType.Ascending;

            query.Where.Add(new SearchParam("ModuleId", baseModule.Settings_ModuleID, SearchType.Equal));
           
            // ChooseCategories is passed as the operand of an In filter on ID. An empty value
            // means every category of the module.
            if (!string.IsNullOrEmpty(ChooseCategories))
            {
                query.Where.Add(new SearchParam("ID", ChooseCategories, SearchType.In));
            }

            List<NorteNor_PhotoAlbums_Categorys> enList = Entity<NorteNor_PhotoAlbums_Categorys>.FindAll(query, out TotalRecords);

            return enList;
        }

        public string ViewAlbumCount(NorteNor_PhotoAlbums_Categorys DataItem)
        {
            // The count comes from the category's own ViewArticleCount, called with baseModule.
            return DataItem.ViewArticleCount(baseModule).ToString();
        }


        #region 时间趋势格式化

        /// <summary>
        /// 格式化月份
        /// </summary>
        /// <returns></returns>
        public string ViewMonth(int Month)
        {
            // Months 1 to 12 map to the display text of EnumMonth; any other value gives "".
            if (Month > 0 && Month <= 12)
                return EnumHelper.GetEnumTextVal(Month, typeof(EnumMonth));
            else
                return string.Empty;
        }

        /// <summary>
        /// 格式化月份
        /// </summary>
        /// <returns></returns>
        public string ViewMonth(NorteNor_PhotoAlbums_Archive DataItem)
        {
            // Formats the archive entry's Month through the integer overload.
            return ViewMonth(DataItem.Month);
        }

        /// <summary>
        /// 获取当前归档的样式
        /// </summary>
        /// <returns></returns>
        public string ViewArchiveClass(NorteNor_PhotoAlbums_Archive DataItem, string _CssClass)
        {
            string _Class = string.Empty;
            // The Archive query parameter decides which archive entry gets _CssClass, so the
            // current selection can be highlighted. Without the parameter no entry gets the class.
            string GetArchive = WebHelper.GetStringParam(System.Web.HttpContext.Current.Request, "Archive", "");
            if (!string.IsNullOrEmpty(GetArchive))
            {
                // The match is a substring search for "<Year>-<Month>" anywhere in the parameter,
                // not an equality test.
                if (GetArchive.IndexOf(string.Format("{0}-{1}", DataItem.Year, DataItem.Month)) >= 0)
                {
                    _Class = _CssClass;
                }
            }
            return _Class;
        }
        #endregion


        #region 标签

        /// <summary>
        /// 获取标签
        /// </summary>
        /// <param name="DataItem">需要格式化的 实体</param>
        /// <param name="TagFormat">模板内容</param>
        /// <returns></returns>
        public string ViewTagItem(NorteNor_PhotoAlbums_Tags DataItem, string TagFormat)
        {
            // TagFormat is a composite format string whose placeholders are {0} link, {1} ID, {2}
            // text, {3} description and {4} quote count. An index above 4 or an unmatched brace
            // throws FormatException.
            return string.Format(TagFormat, GoUrl(DataItem), DataItem.ID, DataItem.ContentText, DataItem.Description, DataItem.QuoteCount);
        }

        public string ViewTagItem(NorteNor_PhotoAlbums_Tags DataItem)
        {
            // The seed combines the current ticks with the tag ID, so tags rendered in one pass
            // usually get different sizes and colours.
            long _Seed = DateTime.Now.Ticks + DataItem.ID;
            string[] _Colors = new string[] { "#FF0000", "#FFCC00", "#FF9900", "#0099FF", "#999999", "#CC0033", "#336600", "#00CCFF", "#0099CC", "#000099", "#FF99CC", "#646464", "#FFFF33", "#9999FF" };
            // The 64-bit seed is folded into an int by ORing its low and high halves. Next(9, 30)
            // then gives a font size from 9 to 29 pixels.
            int _fontSize = new Random((int)(_Seed & 0xffffffffL) | (int)(_Seed >> 32)).Next(9, 30);
            int _ColorIndex = new Random((int)(_Seed & 0xffffffffL) | (int)(_Seed >> 32)).Next(_Colors.Length - 1);
            return string.Format("   &nbsp;<a href=\"{0}\" style=\"font-size:{1}px;color:{2};\">{3}</a>", GoUrl(DataItem), _fontSize, _Colors[_ColorIndex], DataItem.ContentText);
        }
        /// <summary>
        /// 格式化输出标签
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        public string ViewTags(NorteNor_PhotoAlbums_Album DataItem)
        {
            StringBuilder sb = new StringBuilder();
            // A null album, an ID that is not positive, or empty Tags yields an empty string.
            if (DataItem != null && DataItem.ID > 0 && !string.IsNullOrEmpty(DataItem.Tags))
            {
                // WebHelper.GetList splits the stored tag string into separate items.
                List<string> List = WebHelper.GetList(DataItem.Tags);
                if (List != null && List.Count > 0)
                {
                    foreach (string TagText in List)
                    {
                        // Each tag links to the current tab with SearchTag set to its URL-encoded
                        // text. Links are separated by commas, and a line break follows each
                        // anchor.
                        sb.AppendFormat("{2}<a href=\"{0}\" title=\"{1}\">{1}</a>", DotNetNuke.Common.Globals.NavigateURL("", new string[] { "SearchTag=" + HttpUtility.UrlEncode(TagText) }), TagText, (sb.Length == 0) ? "" : ", ").AppendLine();
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 获取统一传输的标签内容
        /// </summary>
        /// <param name="PageSize"></param>
        /// <returns></returns>
        public List<NorteNor_PhotoAlbums_Tags> ViewTagList(int Orderfld, int OrderType, int PageSize)
        {
            string _Orderfld = string.Empty;
            // Numeric order codes are 1 for random, 2 for ID and 3 for QuoteCount; any other value
            // falls back to random. " newid() " is the SQL Server expression for random row order
            // and is passed through as the order field.
            switch (Orderfld)
            {
                case 1:
                    _Orderfld = " newid() "; //随机排序
                    break;
                case 2:
                    _Orderfld = "ID";
                    break;
                case 3:
                    _Orderfld = "QuoteCount";
                    break;
                default:
                    _Orderfld = " newid() "; //随机排序
                    break;

            }
            // OrderType and PageSize are passed through unchanged, together with baseModule's
            // Settings_ModuleID.
            return NorteNor_PhotoAlbums_Tags.ViewTagList(_Orderfld, OrderType, PageSize, baseModule.Settings_ModuleID);
        }

        /// <summary>
        /// 获取统一传输的标签内容
        /// </summary>
        /// <param name="PageSize"></param>
        /// <returns></returns>
        public List<NorteNor_PhotoAlbums_Tags> ViewTagList(string Orderfld, int OrderType, int PageSize)
        {
            string _Orderfld = string.Empty;
            // Text order codes are matched ignoring case: "random", "time" (ID order) and "quote"
            // (QuoteCount). Unknown codes fall back to random, and a null code throws.
            switch (Orderfld.ToLower())
            {
                case "random":
                    _Orderfld = " newid() "; //随机排序
                    break;
                case "time":
                    _Orderfld = "ID";
                    break;
                case "quote":
                    _Orderfld = "QuoteCount";
                    break;
                default:
                    _Orderfld = " newid() "; //随机排序
                    break;

            }
            return NorteNor_PhotoAlbums_Tags.ViewTagList(_Orderfld, OrderType, PageSize, baseModule.Settings_ModuleID);
        }
        #endregion

        #region  图像
        /// <summary>
        /// 获取图片的静态链接
        /// </summary>
        /// <param name="DataItem"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public string ThumbnailUrl(NorteNor_PhotoAlbums_Album DataItem,
            object width, object height, object mode)
        {
            // The default is the Resource_Service.aspx thumbnail handler for the album's cover
            // photo ID (AdditionalPicture), with PhotoType=Album. It is kept unless a cached file
            // already exists.
            string Thumbnail = string.Format("{0}Resource_Service.aspx?Token=thumbnail&PhotoType=Album&PortalId={1}&TabId={2}&ID={3}&width={4}&height={5}&mode={6}",
                            ModulePath, DataItem.PortalId, Settings_TabID,
                            DataItem.AdditionalPicture, width, height, mode);

            if (DataItem != null && DataItem.ID > 0
                && DataItem.AdditionalPicture > 0)
            {
                // The album's cover is the photo whose ID equals AdditionalPicture. That photo's
                // module ID, ID and file suffix name the cache file.
                NorteNor_PhotoAlbums_Photo Photo = NorteNor_PhotoAlbums_Photo.FindByID(DataItem.AdditionalPicture);
                if (Photo != null && Photo.ID > 0)
                {
                    // width and height are objects converted with Convert.ToInt32, so numbers and
                    // numeric strings both work. When both are zero or below, the handler URL is
                    // kept.
                    if (Convert.ToInt32(width) > 0 || Convert.ToInt32(height) > 0)
                    {
                        // Disk path of the cache file. For example, module 3, photo 7, 200 by 200,
                        // mode AUTO and suffix jpg give
                        // NorteNor_PhotoAlbums\thumbnails\3\7_200_200_AUTO.jpg under
                        // HomeDirectoryMapPath.
                        string ThumbnailMapPath = string.Format("{0}NorteNor_PhotoAlbums\\thumbnails\\{1}\\{2}_{3}_{4}_{5}.{6}",
                            PhotoAlbums_PortalSettings.HomeDirectoryMapPath,
                             Photo.ModuleId, Photo.ID, width, height, mode, Photo.FileSuffix);

                        //缩略图完全路径
                        System.IO.FileInfo ThumbnailInfo = new System.IO.FileInfo(ThumbnailMapPath);
                        // The cache folder is created when it is missing, even if no file is then
                        // found, so this lookup can write to disk.
                        if (!ThumbnailInfo.Directory.Exists)
                        {
                            ThumbnailInfo.Directory.Create();
                        }

                        // Only an existing cache file switches the result to its static URL under
                        // HomeDirectory. That URL is built from the same name parts, joined with
                        // forward slashes.
                        if (ThumbnailInfo.Exists)
                        {
                            Thumbnail = string.Format("{0}NorteNor_PhotoAlbums/thumbnails/{1}/{2}_{3}_{4}_{5}.{6}",
                                PhotoAlbums_PortalSettings.HomeDirectory,
                                Photo.ModuleId, Photo.ID, width, height, mode, Photo.FileSuffix);
                        }
                    }
                }
            }
            return Thumbnail;
        }

        /// <summary>
        /// 获取图片的静态链接
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        public string ThumbnailUrl(NorteNor_PhotoAlbums_Album DataItem)
        {
            // Default size is 200 by 200 with mode "AUTO".
            return ThumbnailUrl(DataItem,200,200,"AUTO");
        }

        /// <summary>
        /// 获取图片的静态链接
        /// </summary>
        /// <param name="PhotoItem"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public string ThumbnailUrl(NorteNor_PhotoAlbums_Photo PhotoItem,
            object width, object height, object mode)
        {
            // The default is the thumbnail handler for this photo's own ID, without a PhotoType
            // parameter.
            string Thumbnail = string.Format("{0}Resource_Service.aspx?Token=thumbnail&PortalId={1}&TabId={2}&ID={3}&width={4}&height={5}&mode={6}",
                            ModulePath, PhotoItem.PortalId, Settings_TabID,
                            PhotoItem.ID, width, height, mode);


            // A photo also needs a non-empty FileName before the cache is checked.
            if (PhotoItem != null && PhotoItem.ID > 0 && !string.IsNullOrEmpty(PhotoItem.FileName))
            {
                if (Convert.ToInt32(width) > 0 || Convert.ToInt32(height) > 0)
                {
                    string ThumbnailMapPath = string.Format("{0}NorteNor_PhotoAlbums\\thumbnails\\{1}\\{2}_{3}_{4}_{5}.{6}",
                        PhotoAlbums_PortalSettings.HomeDirectoryMapPath,
                        PhotoItem.ModuleId, PhotoItem.ID, width, height, mode, PhotoItem.FileSuffix);

                    //缩略图完全路径
                    System.IO.FileInfo ThumbnailInfo = new System.IO.FileInfo(ThumbnailMapPath);
                    // The cache folder is created on demand, as in the album overload.
                    if (!ThumbnailInfo.Directory.Exists)
                    {
                        ThumbnailInfo.Directory.Create();
                    }

                    // An existing cache file is served directly; otherwise the handler URL is
                    // returned.
                    if (ThumbnailInfo.Exists)
                    {
                        Thumbnail = string.Format("{0}NorteNor_PhotoAlbums/thumbnails/{1}/{2}_{3}_{4}_{5}.{6}",
                           PhotoAlbums_PortalSettings.HomeDirectory,
                             PhotoItem.ModuleId, PhotoItem.ID, width, height, mode, PhotoItem.FileSuffix);
                    }
                }
            }

            return Thumbnail;
        }

        /// <summary>
        /// 获取图片的静态链接
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        public string ThumbnailUrl(NorteNor_PhotoAlbums_Photo DataItem)
        {
            // Default size is 200 by 200 with mode "AUTO".
            return ThumbnailUrl(DataItem,200,200,"AUTO");
        }

        #endregion

        #region 文章的图像以及文件处理

        /// <summary>
        /// 获取首图
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        public string ViewPicture(NorteNor_PhotoAlbums_Album DataItem)
        {
            // The default album image lives in the module's Resource/images folder. It is used
            // when the album has no cover photo or the cover cannot be loaded.
            string _Pic = string.Format("{0}Resource/images/DefaultAlbum.png", baseModule.ModulePath);
            if (DataItem != null && DataItem.ID > 0 && DataItem.AdditionalPicture > 0)
            {

                NorteNor_PhotoAlbums_Photo Photo = NorteNor_PhotoAlbums_Photo.FindByID(DataItem.AdditionalPicture);
                if (Photo != null && Photo.ID > 0)
                {
                    // The cover photo's address comes from the photo overload.
                    _Pic = ViewPicture(Photo);
                }
            }
            if (_Pic.ToLower().IndexOf("http://") < 0)
            {
                _Pic = string.Format("http://{0}{1}", WebHelper.GetHomeUrl(), _Pic);
            }

            return _Pic;
        }

        /// <summary>
        /// 获取首图
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        public string ViewPicture(NorteNor_PhotoAlbums_Photo DataItem)
        {
            // The photo path is
            // HomeDirectory/NorteNor_PhotoAlbums/<ModuleId>/<AlbumID>/<FileName>. Unlike the album
            // overload, this result is not made absolute.
            string _Pic = string.Format("{0}Resource/images/DefaultPhoto.png", baseModule.ModulePath);
            if (DataItem != null && DataItem.ID > 0)
            {
                _Pic = string.Format("{0}NorteNor_PhotoAlbums/{1}/{2}/{3}", PhotoAlbums_PortalSettings.HomeDirectory, DataItem.ModuleId, DataItem.AlbumID, DataItem.FileName);
            }

            return _Pic;
        }

        /// <summary>
        /// 获取文件信息
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        public FileMore ViewFileMore(NorteNor_PhotoAlbums_Album DataItem)
        {
            // An empty FileMore is returned when there is no usable cover photo, so templates
            // always receive an object.
            FileMore _FileMore = new FileMore();
            if (DataItem != null && DataItem.ID > 0 && DataItem.AdditionalPicture > 0)
            {
                NorteNor_PhotoAlbums_Photo Photo = NorteNor_PhotoAlbums_Photo.FindByID(DataItem.AdditionalPicture);
                if (Photo != null && Photo.ID > 0)
                {
                    _FileMore = new FileMore(Photo);
                }
            }
            return _FileMore;
        }

        /// <summary>
        /// 获取文件信息
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        public FileMore ViewFileMore(NorteNor_PhotoAlbums_Photo DataItem)
        {
            // An empty FileMore is returned for a null photo or one without a positive ID.
            FileMore _FileMore = new FileMore();
            if (DataItem != null && DataItem.ID > 0)
            {
                _FileMore = new FileMore(DataItem);
            }
            return _FileMore;
        }
        #endregion

        #region StyleTheme
        /// <summary>
        /// 获取AJAX的模块参数
        /// </summary>
        public string AjaxParameters
        {
            get
            {
                // Builds data- attributes with a space at each end so the string can be inserted
                // directly into an HTML tag. The values always come from baseModule.
                return string.Format(" data-moduleid=\"{0}\" data-tabid=\"{1}\" data-portalid=\"{2}\" data-modulepath=\"{3}\" ",
                     baseModule.Settings_ModuleID,
                     baseModule.Settings_TabID,
                     baseModule.PortalId,
                     baseModule.ModulePath
                     );
            }
        }
        #endregion

        #region 简单控件

        /// <summary>
        /// 获取原生的按钮
        /// </summary>
        /// <returns></returns>
        public string ViewHtmlButton(string Name, string ClassName)
        {
            // Delegates with the validation flag off.
            return ViewHtmlButton(Name, ClassName, false);
        }

        /// <summary>
        /// 获取原生的按钮
        /// </summary>
        /// <returns></returns>
        public string ViewHtmlButton(string Name, bool Verification)
        {
            // Uses the default class "CommandButton".
            return ViewHtmlButton(Name, "CommandButton", Verification);
        }
        /// <summary>
        /// 获取原生的按钮
        /// </summary>
        /// <returns></returns>
        public string ViewHtmlButton(string Name, string ClassName, bool Verification)
        {
            StringBuilder sb = new StringBuilder();
            // The class attribute is written first, and the second AppendFormat continues the same
            // input tag.
            sb.AppendFormat("<input type=\"submit\" class=\"{0}\"", ClassName);
            // name and id reuse ViewButton's UniqueID and ClientID, so ASP.NET raises that server
            // button's click on submit. Name becomes the visible label, and Verification adds
            // lang="Submit".
            sb.AppendFormat("name=\"{0}\" id=\"{1}\"  value=\"{2}\" {3} />",
                ViewButton.UniqueID, ViewButton.ClientID, Name, (Verification) ? "lang=\"Submit\"" : "");

            return sb.ToString();
        }

        /// <summary>
        /// 获取原生的按钮
        /// </summary>
        /// <returns></returns>
        public string ViewHtmlButton(string Name)
        {
            // Default class "CommandButton" with the validation flag off.
            return ViewHtmlButton(Name,"CommandButton",false);
        }

        /// <summary>
        /// 获取原生的按钮
        /// </summary>
        /// <returns></returns>
        public string ViewHtmlButton()
        {
            // Default label "Search".
            return ViewHtmlButton("Search", "CommandButton");
        }


        /// <summary>
        /// 文本框 评论
        /// </summary>
        /// <returns></returns>
        public string ViewTextBox()
        {
            // The default name "Text<ModuleID>" keeps IDs unique when several module instances
            // share a page.
            return ViewTextBox(string.Format("Text{0}", baseModule.Settings_ModuleID),"",150,"NormalTextBox","");
        }

        /// <summary>
        /// 文本框 评论
        /// </summary>
        /// <returns></returns>
        public string ViewTextBox(string Name)
        {
            // Width 150, class "NormalTextBox", empty value and no event handler.
            return ViewTextBox(Name, "", 150, "NormalTextBox", "");
        }

        /// <summary>
        /// 文本框 评论
        /// </summary>
        /// <returns></returns>
        public string ViewTextBox(string Name, string DefaultValue, int Width, string ClassCss, string EventString = "")
        {
            // Widths of 50 or less become 150, so Width 40 renders as 150px. Values are inserted
            // as given, so callers encode them first, as ViewSearchTextBox does.
            return string.Format("<input type=\"text\" id=\"{0}\" name=\"{0}\" Value=\"{1}\" style=\"width:{2}px;\" class=\"{3}\" {4} />", Name, DefaultValue, ((Width > 50) ? Width : 150), ClassCss, EventString);
        }

        /// <summary>
        /// 查询框
        /// </summary>
        /// <returns></returns>
        public string ViewSearchTextBox()
        {
            //Button
            string _Name = string.Format("SctlText{0}", baseModule.Settings_ModuleID);
            // The box is pre-filled with the trimmed "Search" query parameter, which is
            // attribute-encoded before it is written.
            string _SearchText = WebHelper.GetStringParam(System.Web.HttpContext.Current.Request,
                            "Search", string.Empty).Trim();
            // onkeydown calls DotNetNuke's __dnn_KeyDown, so pressing Enter (key code 13) runs
            // __doPostBack for ViewButton. %27 stands for the quote marks inside the javascript:
            // URL.
            string es = string.Format("onkeydown=\"return __dnn_KeyDown('13', 'javascript:__doPostBack(%27{0}%27,%27%27)', event);\"",
                    ViewButton.UniqueID);

            return ViewTextBox(_Name, HttpUtility.HtmlAttributeEncode(_SearchText), 150, "NormalTextBox", es);
        }


        /// <summary>
        /// 文本框 评论
        /// </summary>
        /// <returns></returns>
        public string ViewTextArea(string Name, string DefaultValue, int Width, int Rows)
        {
            // Default class "NormalTextBox".
            return ViewTextArea(Name, DefaultValue, Width, Rows, "NormalTextBox");
        }

        /// <summary>
        /// 文本框 评论
        /// </summary>
        /// <returns></returns>
        public string ViewTextArea(string Name, string DefaultValue, int Width, int Rows, string ClassCss)
        {
            // The height is Rows times 15 pixels, so 4 rows give 60px. DefaultValue is written as
            // the element's body exactly as given.
            return string.Format("<textarea id=\"{0}\" name=\"{0}\" style=\"width:{2}px; height:{3}px;\" rows=\"{4}\" class=\"{5}\">{1}</textarea>", Name, DefaultValue, Width, (Rows * 15), Rows, ClassCss);
        }


        /// <summary>
        /// 文本框 评论
        /// </summary>
        /// <returns></returns>
        public string ViewCommentTextArea(string Name, int Width, int Rows,bool Required,string Verification)
        {
            // Builds the validation class. Verification "email" with Required gives
            // "validate[required,custom[email]]", and without Required it gives
            // "validate[custom[email]]". Required alone gives "validate[required]", and neither
            // gives "".
            string _ClassCss = string.Empty;
            if (!string.IsNullOrEmpty(Verification))
            {
                _ClassCss = string.Format("custom[{0}]", Verification);
                if (!Required)
                    _ClassCss = string.Format("validate[{0}]", _ClassCss);
                else
                    _ClassCss = string.Format("validate[required,{0}]", _ClassCss);
            }
            else if (Required)
            {
                _ClassCss = "validate[required]";
            }
            // The text area is rendered as CtlTextArea<ModuleID> with an empty value.
            return ViewTextArea(string.Format("CtlTextArea{0}", baseModule.Settings_ModuleID), "", Width, Rows, _ClassCss);
        }

        /// <summary>
        /// 文本框 评论
        /// </summary>
        /// <returns></returns>
        public string ViewCommentTextArea(string Name, int Width, int Rows, bool Required)
        {
            // No custom verification rule.
            return ViewCommentTextArea(Name, Width, Rows,Required, "");
        }

        /// <summary>
        /// 文本框 评论
        /// </summary>
        /// <returns></returns>
        public string ViewCommentTextArea(int Width, int Rows, bool Required)
        {
            // Uses the name CtlTextArea<ModuleID> with no custom verification rule.
            return ViewCommentTextArea(string.Format("CtlTextArea{0}", baseModule.Settings_ModuleID), Width, Rows,Required, "");
        }

        public string ViewCommentTextArea(int Width, int Rows, string ClassCss)
        {
             // Appends " :required" to the given class.
             return ViewTextArea(string.Format("CtlTextArea{0}", baseModule.Settings_ModuleID), "", Width, Rows, ClassCss + " :required");
        }
        /// <summary>
        /// 文本框 评论
        /// </summary>
        /// <returns></returns>
        public string ViewCommentTextArea(int Width, int Rows)
        {
            // Default class "NormalTextBox".
            return ViewCommentTextArea(Width, Rows, "NormalTextBox");
        }

        /// <summary>
        /// 文本框 评论
        /// </summary>
        /// <returns></returns>
        public string ViewCommentTextBox(string Name, int Width)
        {
            // Default class "NormalTextBox".
            return ViewCommentTextBox(Name, Width, "NormalTextBox");
        }

        /// <summary>
        /// 文本框 评论
        /// </summary>
        /// <returns></returns>
        public string ViewCommentTextBox(string Name, int Width, string ClassCss)
        {
            // The name is "CtlText<Name><ModuleID>", so Name "Email" in module 5 gives
            // CtlTextEmail5. " :required" is appended to the class.
            return ViewTextBox(string.Format("CtlText{0}{1}", Name, baseModule.Settings_ModuleID),   "", Width, ClassCss +" :required", "");
        }

        /// <summary>
        /// 文本框 评论
        /// </summary>
        /// <returns></returns>
        public string ViewCommentTextBox(string Name, int Width, bool Required, string Verification)
        {
            // Same class-building rules as ViewCommentTextArea.
            string _ClassCss = string.Empty;
            if (!string.IsNullOrEmpty(Verification))
            {
                _ClassCss = string.Format("custom[{0}]", Verification);
                if (!Required)
                    _ClassCss = string.Format("validate[{0}]", _ClassCss);
                else
                    _ClassCss = string.Format("validate[required,{0}]", _ClassCss);
            }
            else if (Required)
            {
                _ClassCss = "validate[required]";
            }
            // Same naming scheme as the other comment text boxes: CtlText, then Name, then the
            // module ID.
            return ViewTextBox(string.Format("CtlText{0}{1}", Name, baseModule.Settings_ModuleID), "", Width, _ClassCss, "");
        }

        /// <summary>
        /// 文本框 评论
        /// </summary>
        /// <returns></returns>
        public string ViewCommentTextBox(string Name, int Width, bool Required)
        {
            // No custom verification rule.
            return ViewCommentTextBox(Name, Width, Required,"");
        }
        #endregion

        #region 用户的格式化处理

        /// <summary>
        /// 获取用户
        /// </summary>
        /// <param name="UserID">用户编号</param>
        /// <param name="FieldName">获取属性</param>
        /// <returns></returns>
        public string ViewUser(int UserID, string FieldName)
        {
            // An empty string is the default for unknown fields or missing users.
            return ViewUser(UserID, FieldName, string.Empty);
        }

        /// <summary>
        /// 获取用户
        /// </summary>
        /// <param name="UserID">用户编号</param>
        /// <param name="FieldName">获取属性</param>
        /// <param name="DefaultValue">默认值</param>
        /// <returns></returns>
        public string ViewUser(int UserID, string FieldName, string DefaultValue)
        {
            // Looks the user up in baseModule's portal, then reads the field through the UserInfo
            // overload.
            DotNetNuke.Entities.Users.UserInfo User = DotNetNuke.Entities.Users.UserController.GetUser(baseModule.PortalId, UserID, false);
            return ViewUser(User, FieldName, DefaultValue);
        }

        /// <summary>
        /// 获取用户
        /// </summary>
        /// <param name="uInfo">用户实体</param>
        /// <param name="FieldName">获取属性</param>
        /// <returns></returns>
        public string ViewUser(DotNetNuke.Entities.Users.UserInfo uInfo, string FieldName)
        {
            // An empty string is the default.
            return ViewUser(uInfo, FieldName, string.Empty);
        }

        /// <summary>
        /// 获取用户
        /// </summary>
        /// <param name="uInfo">用户实体</param>
        /// <param name="FieldName">获取属性</param>
        /// <param name="DefaultValue">默认值</param>
        /// <returns></returns>
        public string ViewUser(DotNetNuke.Entities.Users.UserInfo uInfo, string FieldName, string DefaultValue)
        {
            string _Value = DefaultValue;
            // A null user, a UserID that is not positive, or an empty FieldName returns
            // DefaultValue.
            if (uInfo != null && uInfo.UserID > 0 && !string.IsNullOrEmpty(FieldName))
            {
                // Field names are matched ignoring case against five fixed user properties; any
                // other name returns DefaultValue.
                switch (FieldName.ToLower())
                {
                    case "username":
                        _Value = uInfo.Username;
                        break;
                    case "email":
                        _Value = uInfo.Email;
                        break;
                    case "firstname":
                        _Value = uInfo.FirstName;
                        break;
                    case "lastname":
                        _Value = uInfo.LastName;
                        break;
                    case "displayname":
                        _Value = uInfo.DisplayName;
                        break;
                    default:
                        _Value = DefaultValue;
                        break;

                }
            }

            return _Value;
        }

        /// <summary>
        /// 格式化用户头像
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public string ViewUserPic(int UserID)
        {
            // IDs of zero or below skip the lookup and pass an empty UserInfo, which produces the
            // default picture.
            if (UserID > 0)
            {
                return ViewUserPic(DotNetNuke.Entities.Users.UserController.GetUser(baseModule.PortalId, UserID, false));
            }
            else
                return ViewUserPic(new DotNetNuke.Entities.Users.UserInfo());
        }
        /// <summary>
        /// 获取用户头像
        /// </summary>
        /// <param name="uInfo">用户实体</param>
        /// <returns></returns>
        public string ViewUserPic(DotNetNuke.Entities.Users.UserInfo uInfo)
        {
            //默认图片
            string _Pic = string.Format("{0}Resource/images/no_user.png", baseModule.ModulePath);
            if (_Pic.ToLower().IndexOf("http://") < 0)
            {
                _Pic = string.Format("http://{0}{1}", WebHelper.GetHomeUrl(), _Pic);
            }
            // A real user gets the avatar for their e-mail address, which falls back to the
            // default picture when the address is empty.
            if (uInfo != null && uInfo.UserID > 0)
            {
                _Pic = ViewUserPic(uInfo.Email);
            }

            return _Pic;
        }

        /// <summary>
        /// 获取用户头像
        /// </summary>
        /// <param name="Comment">评论实体</param>
        /// <returns></returns>
        public string ViewUserPic(NorteNor_PhotoAlbums_Comments Comment)
        {
            //默认图片
            string _Pic = string.Format("{0}Resource/images/no_user.png", baseModule.ModulePath);
            if (_Pic.ToLower().IndexOf("http://") < 0)
            {
                _Pic = string.Format("http://{0}{1}", WebHelper.GetHomeUrl(), _Pic);
            }
            // Comments carry their own Email, so a commenter without an account can still get an
            // avatar.
            if (Comment != null && Comment.ID > 0)
            {
                _Pic = ViewUserPic(Comment.Email);
            }

            return _Pic;
        }


        /// <summary>
        /// 获取用户头像
        /// </summary>
        ///  <param name="EmailAddress">邮箱地址</param>
        /// <returns></returns>
        public string ViewUserPic(string EmailAddress)
        {
            //默认图片
            string _Pic = string.Format("{0}Resource/images/no_user.png", baseModule.ModulePath);
            if (_Pic.ToLower().IndexOf("http://") < 0)
            {
                _Pic = string.Format("http://{0}{1}", WebHelper.GetHomeUrl(), _Pic);
            }

            // Missing or empty settings fall back to rating G, default image mm and size 62.
            if (!string.IsNullOrEmpty(EmailAddress))
            {
                EnumAvatarRating _AvatarRating = (PhotoAlbums_Settings["PhotoAlbums_AvatarRating"] != null
                    && !string.IsNullOrEmpty(PhotoAlbums_Settings["PhotoAlbums_AvatarRating"].ToString()))
                    ? (EnumAvatarRating)Convert.ToInt32(PhotoAlbums_Settings["PhotoAlbums_AvatarRating"]) : EnumAvatarRating.G;

                EnumDefaultAvatar _DefaultAvatar = (PhotoAlbums_Settings["PhotoAlbums_DefaultAvatar"] != null
                    && !string.IsNullOrEmpty(PhotoAlbums_Settings["PhotoAlbums_DefaultAvatar"].ToString()))
                     ? (EnumDefaultAvatar)Convert.ToInt32(PhotoAlbums_Settings["PhotoAlbums_DefaultAvatar"]) : EnumDefaultAvatar.mm;

                int _Avatariz = (PhotoAlbums_Settings["PhotoAlbums_AvatarSize"] != null
                    && !string.IsNullOrEmpty(PhotoAlbums_Settings["PhotoAlbums_AvatarSize"].ToString()))
                    ? Convert.ToInt32(PhotoAlbums_Settings["PhotoAlbums_AvatarSize"]) : 62;

                // The address is trimmed and lower-cased before it goes to Common.md5, and the
                // hash is lower-cased as well, so different spellings of the same address give the
                // same avatar.
                EmailAddress = Common.md5(EmailAddress.ToLower().Trim(), 32).ToLower();

                // The Gravatar query carries the size in s, the default image in d and the rating
                // in r. The enum values are written by their member names.
                _Pic = string.Format("http://www.gravatar.com/avatar/{0}?s={1}&d={2}&r={3}", EmailAddress, _Avatariz, _DefaultAvatar, _AvatarRating);
            }


            return _Pic;
        }


        /// <summary>
        /// 获取作者头像
        /// </summary>
        /// <param name="Author">作者实体</param>
        /// <returns></returns>
        public string ViewAuthorPic(AuthorEntity Author)
        {
            // Uses the author's CreateUser.
            return ViewAuthorPic(Author.CreateUser);
        }

        /// <summary>
        /// 通过文章获取作者头像
        /// </summary>
        /// <param name="DataItem">文章实体</param>
        /// <returns></returns>
        public string ViewAuthorPic(NorteNor_PhotoAlbums_Album DataItem)
        {
            // Uses the album's CreateUser.
            return ViewAuthorPic(DataItem.CreateUser);
        }

        /// <summary>
        /// 获取作者头像
        /// </summary>
        /// <param name="AuthorID">用户编号</param>
        /// <returns></returns>
        public string ViewAuthorPic(int AuthorID)
        {
            // Looks the user up in baseModule's portal.
            DotNetNuke.Entities.Users.UserInfo AuthorInfo = DotNetNuke.Entities.Users.UserController.GetUser(baseModule.PortalId, AuthorID, false);

            return ViewAuthorPic(AuthorInfo);
        }

        /// <summary>
        /// 获取作者头像
        /// </summary>
        /// <param name="AuthorInfo">用户实体</param>
        /// <returns></returns>
        public string ViewAuthorPic(DotNetNuke.Entities.Users.UserInfo AuthorInfo)
        {
            // The default picture here stays relative; unlike ViewUserPic, it does not get the
            // http prefix.
            string _Pic = string.Format("{0}Resource/images/no_user.png", baseModule.ModulePath);
            if (AuthorInfo != null && AuthorInfo.UserID > 0)
            {
                // The profile property Photo holds a file ID as text. A positive number becomes a
                // DotNetNuke LinkClick URL for that file; otherwise the Gravatar for the user's
                // e-mail address is used.
                _Pic = AuthorInfo.Profile.GetPropertyValue("Photo");
                int FileID = 0;
                if (!string.IsNullOrEmpty(_Pic) && int.TryParse(_Pic.Trim(), out FileID) && FileID > 0)
                {
                    _Pic = DotNetNuke.Common.Globals.LinkClick(string.Format("fileid={0}", FileID), DotNetNuke.Common.Utilities.Null.NullInteger, DotNetNuke.Common.Utilities.Null.NullInteger);
                }
                else
                {
                    _Pic = ViewUserPic(AuthorInfo.Email);
                }
            }
            return _Pic;
        }

        /// <summary>
        /// 获取作者个人说明
        /// </summary>
        /// <param name="Author">作者实体</param>
        /// <returns></returns>
        public string ViewAuthorBiography(AuthorEntity Author)
        {
            // Uses the author's CreateUser.
            return ViewAuthorBiography(Author.CreateUser);
        }

        /// <summary>
        /// 获取作者个人说明
        /// </summary>
        /// <param name="AuthorInfo">用户实体</param>
        /// <returns></returns>
        public string ViewAuthorBiography(DotNetNuke.Entities.Users.UserInfo AuthorInfo)
        {
            string _Value = string.Empty;
            if (AuthorInfo != null && AuthorInfo.UserID > 0)
            {
                // A missing or empty biography gives an empty string, and so does a null user or
                // one without a positive ID.
                _Value = AuthorInfo.Profile.GetPropertyValue("Biography");
                if (string.IsNullOrEmpty(_Value))
                {
                    _Value = string.Empty;
                }
            }
            return _Value;
        }


        /// <summary>
        /// 获取作者个人说明
        /// </summary>
        /// <param name="DataItem">文章实体</param>
        /// <returns></returns>
        public string ViewAuthorBiography(NorteNor_PhotoAlbums_Album DataItem)
        {
            // Uses the album's CreateUser.
            return ViewAuthorBiography(DataItem.CreateUser);
        }
        /// <summary>
        /// 获取作者个人说明
        /// </summary>
        /// <param name="AuthorID">用户编号</param>
        /// <returns></returns>
        public string ViewAuthorBiography(int AuthorID)
        {
            // Looks the user up in baseModule's portal.
            DotNetNuke.Entities.Users.UserInfo AuthorInfo = DotNetNuke.Entities.Users.UserController.GetUser(baseModule.PortalId, AuthorID, false);

            return ViewAuthorBiography(AuthorInfo);
        }
        #endregion

        /// <summary>
        /// 格式化回复按钮
        /// </summary>
        /// <param name="Comment"></param>
        /// <returns></returns>
        public string ViewReplyButton(NorteNor_PhotoAlbums_Comments Comment, string Title)
        {
            //格式化标题
            Title = ViewResourceText(Title, "Reply");

            //返回格式化信息
            return string.Format("<a href=\"#comment_form\" onclick=\"Reply('{0}',{1})\">{2}</a>", HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(Comment.UserName)), Comment.ID, Title);
        }

        /// <summary>
        /// 格式化分享工具
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        public string ViewSharingTool(NorteNor_PhotoAlbums_Album DataItem)
        {
            // The sharing tool is configured from PhotoAlbums_Settings and receives this
            // TemplateFormat instance along with the album and tab.
            AddThisSharingTool _AddThisSharingTool = new AddThisSharingTool(PhotoAlbums_Settings);
            string _AddThisValue = string.Empty;
            if (DataItem != null && DataItem.ID > 0)
            {
                // A null album, or one without a positive ID, gets an empty string instead of
                // sharing markup.
                _AddThisValue = _AddThisSharingTool.ViewSharingTool(DataItem, baseModule.TabId, this);
            }
            return _AddThisValue;
        }


        /// <summary>
        /// 通过作者获取最新的相册
        /// </summary>
        /// <param name="AuthorID"></param>
        /// <returns></returns>
        public NorteNor_PhotoAlbums_Album ViewAuthorByNewArticle(int AuthorID)
        {
            // The search is limited to the module given by Settings_ModuleID.
            return NorteNor_PhotoAlbums_Album.FindAuthorByNewAlbum(AuthorID, baseModule.Settings_ModuleID);
        }

        #region 格式化XML的配置信息


        /// <summary>
        /// 读取配置项目
        /// </summary>
        /// <param name="Name">配置的名称</param>
        /// <param name="DefaultValue">默认值</param>
        /// <returns></returns>
        public object ViewXmlSetting(string Name, Object DefaultValue)
        {
            // The key is built by SettingsFormat from the effect name and the setting name, and is
            // read from baseModule.Settings.
            string _Key = baseModule.SettingsFormat(baseModule.Settings_EffectName, Name);
            // A missing key returns DefaultValue unchanged. A stored value is converted by
            // ConvertTo.FormatValue to DefaultValue's runtime type, so DefaultValue also sets the
            // type: 0 gives an int and "" a string.
            return (baseModule.Settings[_Key] != null)
                ? ConvertTo.FormatValue(baseModule.Settings[_Key].ToString(), DefaultValue.GetType()) : DefaultValue;
        }

        /// <summary>
        /// 读取配置项目
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="Name">配置名称</param>
        /// <param name="DefaultValue">默认值</param>
        /// <returns></returns>
        public T ViewXmlSettingT<T>(string Name, Object DefaultValue)
        {
            // Convert.ChangeType then converts the result to T, so T has to be reachable from
            // DefaultValue's type; otherwise it throws InvalidCastException or FormatException.
            return (T)Convert.ChangeType(ViewXmlSetting(Name, DefaultValue), typeof(T));
        }

        /// <summary>
        /// 读取配置项目
        /// </summary>
        /// <param name="Name">配置的名称</param>
        /// <param name="DefaultValue">默认值</param>
        /// <returns></returns>
        public object ViewEffectSetting(string Name, Object DefaultValue)
        {
            // Same lookup as ViewXmlSetting, keyed by the effect name.
            string _Key = baseModule.SettingsFormat(baseModule.Settings_EffectName, Name);
            return (baseModule.Settings[_Key] != null)
                ? ConvertTo.FormatValue(baseModule.Settings[_Key].ToString(), DefaultValue.GetType()) : DefaultValue;
        }

        /// <summary>
        /// 读取配置项目
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="Name">配置名称</param>
        /// <param name="DefaultValue">默认值</param>
        /// <returns></returns>
        public T ViewEffectSettingT<T>(string Name, Object DefaultValue)
        {
            // Converted to T with Convert.ChangeType.
            return (T)Convert.ChangeType(ViewEffectSetting(Name, DefaultValue), typeof(T));
        }


        /// <summary>
        /// 读取配置项目
        /// </summary>
        /// <param name="Name">配置的名称</param>
        /// <param name="DefaultValue">默认值</param>
        /// <returns></returns>
        public object ViewSkinEffectSetting(string Name, Object DefaultValue)
        {
            // The key is built from Settings_SkinEffectName.
            string _Key = baseModule.SettingsFormat(baseModule.Settings_SkinEffectName, Name);
            return (baseModule.Settings[_Key] != null)
                ? ConvertTo.FormatValue(baseModule.Settings[_Key].ToString(),
                            DefaultValue.GetType()) : DefaultValue;
        }

        /// <summary>
        /// 读取配置项目
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="Name">配置名称</param>
        /// <param name="DefaultValue">默认值</param>
        /// <returns></returns>
        public T ViewSkinEffectSettingT<T>(string Name, Object DefaultValue)
        {
            // Converted to T with Convert.ChangeType.
            return (T)Convert.ChangeType(ViewSkinEffectSetting(Name, DefaultValue), typeof(T));
        }


        /// <summary>
        /// 读取配置项目
        /// </summary>
        /// <returns></returns>
        public object ViewSkinSetting(string Name, Object DefaultValue)
        {
            // The key is built from Settings_SkinName.
            string _Key = baseModule.SettingsFormat(baseModule.Settings_SkinName, Name);
            return (baseModule.Settings[_Key] != null)
                ? ConvertTo.FormatValue(baseModule.Settings[_Key].ToString(),
                                DefaultValue.GetType()) : DefaultValue;
        }

        /// <summary>
        /// 读取配置项目
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="Name">配置名称</param>
        /// <param name="DefaultValue">默认值</param>
        /// <returns></returns>
        public T ViewSkinSettingT<T>(string Name, Object DefaultValue)
        {
            // Converted to T with Convert.ChangeType.
            return (T)Convert.ChangeType(ViewSkinSetting(Name, DefaultValue), typeof(T));

        }

        /// <summary>
        /// 读取配置项目
        /// </summary>
        /// <param name="DataItem">相册实体</param>
        /// <param name="Name">配置的名称</param>
        /// <param name="DefaultValue">默认值</param>
        /// <returns></returns>
        public object ViewItemSetting(NorteNor_PhotoAlbums_Album DataItem, string Name, Object DefaultValue)
        {
            // Instance wrapper over the static reader.
            return ViewItemSettingByStatic(DataItem, Name, DefaultValue);
        }

        /// <summary>
        /// 读取配置项目
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="Name">配置名称</param>
        /// <param name="DefaultValue">默认值</param>
        /// <returns></returns>
        public T ViewItemSettingT<T>(NorteNor_PhotoAlbums_Album DataItem, string Name, Object DefaultValue)
        {
            // Converted to T with Convert.ChangeType.
            return (T)Convert.ChangeType(ViewItemSetting(DataItem, Name, DefaultValue), typeof(T));
        }


        /// <summary>
        /// 读取配置项目
        /// </summary>
        /// <param name="DataItem">相册实体</param>
        /// <param name="Name">配置的名称</param>
        /// <param name="DefaultValue">默认值</param>
        /// <returns></returns>
        public static object ViewItemSettingByStatic(NorteNor_PhotoAlbums_Album DataItem, string Name, Object DefaultValue)
        {
            // Each album's options are stored in Options as a serialised list of key/value pairs.
            // A null album, a missing album ID or empty Options yields DefaultValue.
            object _Value = DefaultValue;
            if (DataItem != null && DataItem.ID > 0 && !string.IsNullOrEmpty(DataItem.Options))
            {
                // Any exception while deserialising or matching is caught and discarded, which
                // leaves DefaultValue as the result.
                try
                {

                    List<KeyValueEntity> Opts = ConvertTo.Deserialize<List<KeyValueEntity>>(DataItem.Options);

                    // Keys are matched ignoring case, so "Width" finds "width", and the first
                    // match wins.
                    KeyValueEntity _EntityOption = Opts.Find((r1) => r1.Key.ToLower() == Name.ToLower());

                    if (_EntityOption != null && !string.IsNullOrEmpty(_EntityOption.Key))
                    {
                        // The stored value is returned as it is, without conversion to
                        // DefaultValue's type.
                        _Value = _EntityOption.Value;
                    }
                }
                catch { }
            }

            return _Value;
        }

        #endregion

        #region  其他模块辅助

        /// <summary>
        /// 计算主图放大尺寸
        /// </summary>
        /// <param name="ImageHeight">实际的主图图片高度</param>
        /// <param name="ThumbnailWidth">缩略图的宽度</param>
        /// <param name="ImageWidth">实际的主图片宽度</param>
        /// <returns>主图片的高度</returns>
        public int PictureGeometricZoom(int ImageHeight, int ThumbnailWidth, int ImageWidth)
        {
            // Scales the height by the ratio of thumbnail width to image width: 600, 200 and 800
            // give 600 × 0.25 = 150. An ImageWidth of 0 gives infinity or NaN, and Convert.ToInt32
            // then throws OverflowException.
            return Convert.ToInt32(Convert.ToSingle(ImageHeight) * (Convert.ToSingle(ThumbnailWidth) / Convert.ToSingle(ImageWidth)));
        }

        /// <summary>
        /// 替换内容的特征
        /// </summary>
        /// <param name="Character"></param>
        /// <returns></returns>
        public string FormatSpecialCharacter(string Character)
        {
            if (!string.IsNullOrEmpty(Character))
            {
                // Removes spaces and the characters & / % * ? @ before the Pinyin conversion.
                Character = Character.Replace(" ", "");
                Character = Character.Replace("&", "");
                Character = Character.Replace("/", "");
                Character = Character.Replace("%", "");
                Character = Character.Replace("*", "");
                Character = Character.Replace("?", "");
                Character = Character.Replace("@", "");

                // The cleaned text is passed through Pinyin.convertCh and then Pinyin.convertVn.
                Character = Pinyin.convertCh(Character);
                Character = Pinyin.convertVn(Character);
            }
            return Character;
        }

        /// <summary>
        /// 替换内容
        /// </summary>
        /// <returns></returns>
        public string Replace(string DefaultValue, string oldString, string newString)
        {
            // A null DefaultValue throws, and so does an empty oldString, which raises
            // ArgumentException.
            return DefaultValue.Replace(oldString, newString);
        }


        /// <summary>
        /// 除法运算
        /// </summary>
        /// <param name="FirstNumber"></param>
        /// <param name="LastNumber"></param>
        /// <returns></returns>
        public string Division(string FirstNumber, string LastNumber)
        {
            string _Value = "0";
            // An empty operand returns "0".
            if (!string.IsNullOrEmpty(FirstNumber) && !string.IsNullOrEmpty(LastNumber))
            {
                // Commas are turned into dots before parsing, which uses the current culture.
                if (FirstNumber.IndexOf(",") >= 0)
                    FirstNumber = FirstNumber.Replace(",", ".");


                if (LastNumber.IndexOf(",") >= 0)
                    LastNumber = LastNumber.Replace(",", ".");
                // Text that is not numeric throws FormatException. For example, "3" and "2" give
                // 1.5.
                float _Number = float.Parse(FirstNumber) / float.Parse(LastNumber);

                // A zero or negative quotient leaves the result at "0".
                if (_Number > 0)
                {
                    _Value = _Number.ToString();
                    // Cultures that write a comma as the decimal separator have it replaced, so
                    // the output uses a dot.
                    if (!string.IsNullOrEmpty(_Value) && _Value.IndexOf(",") >= 0)
                    {
                        _Value = _Value.Replace(",", ".");
                    }
                }
            }
            return _Value;
        }

        /// <summary>
        /// 文件大小格式化
        /// </summary>
        /// <param name="oFileSize"></param>
        /// <returns></returns>
        public string ConvertFileSize(object oFileSize)
        {
            // The input is read as megabytes. Values below 1 become kilobytes (0.5 gives "512kb"),
            // values above 1 up to 1024 use "mb" with N formatting (2 gives "2.00mb"), and values
            // above 1024 use "gb" (2048 gives "2.00gb"). Zero or negative values give "0kb".
            string _Value = "0kb";
            float _Size = Convert.ToSingle(oFileSize);
            if ((1f > _Size) && (_Size > 0f))
            {
                _Value = string.Format("{0}kb", Convert.ToInt32(1024f * _Size));
            }
            else if ((1f < _Size) && (_Size <= 1024f))
            {
                _Value = string.Format("{0:N}mb", _Size);
            }
            else if (1024f < _Size)
            {
                _Value = string.Format("{0:N}gb", _Size / 1024f);
            }

            return _Value;
        }

        /// <summary>
        /// StrChar to Js
        /// </summary> 
        /// <param name="Items"></param>
        /// <returns></returns>
        public List<string> ToList(string Items)
        {
            // Empty input gives an empty list rather than null.
            List<string> Options = new List<string>();
            if (!string.IsNullOrEmpty(Items))
            {
                // Common.GetList does the splitting.
                Options = Common.GetList(Items);
            }
            return Options;
        }

        /// <summary>
        /// 格式化字符
        /// </summary>
        /// <param name="_Value">被格式化的字符</param>
        /// <returns>处理后的字符</returns>
        public string ToTrim(string _Value)
        {
            if (!string.IsNullOrEmpty(_Value))
            {
                // Removes every space, not only those at the ends, so " a b " becomes "ab".
                return _Value.Replace(" ", "");
            }
            return string.Empty;
        }

        /// <summary>
        /// 格式化字符
        /// </summary>
        /// <param name="_Value">被格式化的字符</param>
        /// <returns>处理后的字符</returns>
        public string ToTrim2(string _Value)
        {
            if (!string.IsNullOrEmpty(_Value))
            {
                // Also removes . , # ? & + and /, which leaves a compact token.
                _Value = _Value.Replace(" ", "");
                _Value = _Value.Replace(".", "");
                _Value = _Value.Replace(",", "");
                _Value = _Value.Replace("#", "");
                _Value = _Value.Replace("?", "");
                _Value = _Value.Replace("&", "");
                _Value = _Value.Replace("+", "");
                _Value = _Value.Replace("/", "");

                return _Value;
            }
            return string.Empty;
        }
        #endregion

        #region  特效主题及皮肤  EffectThemePath


        private string _EffectThemePath = string.Empty;
        /// <summary>
        /// 获取特效主题路径
        /// </summary>
        public string EffectThemePath
        {
            get
            {
                // The path is cached after the first read, so a later change to the effect name is
                // not reflected in this instance.
                if (string.IsNullOrEmpty(_EffectThemePath))
                {
                    _EffectThemePath = string.Format("{0}Effects/{1}/", baseModule.ModulePath, baseModule.Settings_EffectName);
                }
                return _EffectThemePath;
            }
        }

        private string _SkinThemePath = string.Empty;
        /// <summary>
        /// 获取皮肤主题路径
        /// </summary>
        public string SkinThemePath
        {
            get
            {
                if (string.IsNullOrEmpty(_SkinThemePath))
                {
                    // The path is built from baseModule's Settings_SkinName and cached the same
                    // way.
                    _SkinThemePath = string.Format("{0}Skins/{1}/", baseModule.ModulePath, baseModule.Settings_SkinName);
                }
                return _SkinThemePath;
            }
        }
        #endregion

        #region 多语言的处理
        /// <summary>
        /// 格式化自定义脚本的多语言
        /// </summary>
        /// <param name="Title"></param>
        /// <param name="DefaultValue"></param>
        /// <returns></returns>
        public string ViewLanguage(string Title, string DefaultValue)
        {
            //自定义脚本的多语言
            string _CustomizeLocalResourceFile = string.Format("{0}App_LocalResources/{1}.ascx.resx", baseModule.ModulePath, baseModule.Settings_SkinName);
            // Looks up "<Title>.Text" in App_LocalResources/<SkinName>.ascx.resx under the module
            // path.
            return ViewResourceText(Title, DefaultValue, "Text", _CustomizeLocalResourceFile);
        }

        /// <summary>
        /// 获取格式化标题
        /// </summary>
        /// <param name="Title"></param>
        /// <param name="DefaultValue"></param>
        /// <returns></returns>
        public string ViewResourceText(string Title, string DefaultValue)
        {
            // Uses the module's LocalResourceFile with the "Text" extension.
            return ViewResourceText(Title, DefaultValue, "Text", baseModule.LocalResourceFile);
        }

        /// <summary>
        /// 获取格式化标题
        /// </summary>
        /// <param name="Title"></param>
        /// <param name="DefaultValue"></param>
        /// <returns></returns>
        public string ViewResourceText(string Title, string DefaultValue, string Extension, string LocalResourceFile)
        {
            // The key is Title and Extension joined by a dot, so "Reply" becomes "Reply.Text". A
            // null or empty lookup result returns DefaultValue.
            string _Value = Localization.GetString(string.Format("{0}.{1}", Title, Extension), LocalResourceFile);
            if (string.IsNullOrEmpty(_Value))
            {
                _Value = DefaultValue;
            }

            return _Value;
        }
        #endregion
    }
}
