/*
 * Handles a photo album module's background requests. Page_Load reads the lower-cased Token query
 * value once and sends each request to one handler. Each handler writes its own response: a status
 * line, JSON, an RSS feed, sitemap XML or raw image bytes, and most of them end the request with
 * Response.End. An upload saves the file under the portal home directory at
 * NorteNor_PhotoAlbums\{ModuleId}\{AlbumID}, inserts a photo row and updates the album's photo
 * count, size and cover. Thumbnails are made on a pool thread into a thumbnails folder and served
 * from there on later requests, while album filters are shared through BindSearch and
 * CreateQueryByCategories.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;
using DotNetNuke.Common;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Entities.Urls;
using DotNetNuke.Entities.Profile;
using System.Web.Caching;
using System.Web.Script.Serialization;
using DotNetNuke.Entities.Modules;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using DotNetNuke.Services.FileSystem;
using System.Globalization;
using FileInfo = System.IO.FileInfo;
#endregion

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 资源类
    /// </summary>
    public partial class Resource_Service : BasePage
    {
        #region 属性
        /// <summary>
        /// The field initializer runs when the page object is built, before Page_Load, so it reads
        /// HttpContext.Current directly. Lower-casing here means every branch compares against
        /// lower-case literals, and the later extra ToLower calls change nothing. A missing Token
        /// gives "", which matches no branch, so nothing is written by the dispatcher.
        /// </summary>
        string Token = WebHelper.GetStringParam(HttpContext.Current.Request, "Token", "").ToLower();
        /// <summary>
        /// Set only in the upload branch, from the sessionId request value, and empty for every
        /// other token.
        /// </summary>
        private string sessionId = string.Empty;
        public IEnumerable<object> AlbumList { get; set; }


        /// <summary>
        /// Feed 数量
        /// </summary>
        public int FeedSize
        {
            // When the key is absent the feed holds 10 albums. A stored value that is not numeric
            // makes Convert.ToInt32 throw while the feed is being built.
            get { return PhotoAlbums_Settings["PhotoAlbums_FeedSize"] != null ? Convert.ToInt32(PhotoAlbums_Settings["PhotoAlbums_FeedSize"]) : 10; }
        }
        /// <summary>
        /// Feed 摘要
        /// </summary>
        public int FeedExcerpt
        {
            // Only the value 1 switches feed items to the full decoded content. The default 0, or
            // any other number, uses the album summary.
            get { return PhotoAlbums_Settings["PhotoAlbums_FeedExcerpt"] != null ? Convert.ToInt32(PhotoAlbums_Settings["PhotoAlbums_FeedExcerpt"]) : 0; }
        }

        /// <summary>
        /// 站点地图个数
        /// </summary>
        public int SitemapSize
        {
            // Used both as the album page size and as the loop cap in BuildSiteMap, so at most
            // this many albums are listed (default 1000).
            get { return PhotoAlbums_Settings["PhotoAlbums_SitemapSize"] != null ? Convert.ToInt32(PhotoAlbums_Settings["PhotoAlbums_SitemapSize"]) : 1000; }
        }
        /// <summary>
        /// 站点地图权重
        /// </summary>
        public string SitemapPriority
        {
            // Written as the priority of every category entry, and used as the fallback when an
            // album has no Sitemap_Priority item setting.
            get { return PhotoAlbums_Settings["PhotoAlbums_SitemapPriority"] != null ? Convert.ToString(PhotoAlbums_Settings["PhotoAlbums_SitemapPriority"]) : "0.5"; }
        }
        /// <summary>
        /// 站点地图更新频率
        /// </summary>
        public string SitemapChangefreq
        {
            // Written as the change frequency of category entries, and used as the fallback when
            // an album has no Sitemap_Changefreq item setting.
            get { return PhotoAlbums_Settings["PhotoAlbums_SitemapChangefreq"] != null ? Convert.ToString(PhotoAlbums_Settings["PhotoAlbums_SitemapChangefreq"]) : "daily"; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// The branches are tested in order and the first match runs. Each handler produces the
        /// whole response body itself.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Handlers run only on the first request and never on a postback, so a posted form
            // with a Token does nothing here.
            if (!IsPostBack)
            {
                // Only the upload branch is wrapped in try. Any exception from verification, from
                // reading the file or from the database becomes a single line that starts with
                // "error:", which the uploading client can test for.
                if (Token == "fileupload")
                {
                    try
                    {
                        // VerificationAuthor runs before the posted file is touched. If it throws,
                        // the catch below reports the error and nothing is saved.
                        VerificationAuthor();
                        sessionId = WebHelper.GetStringParam(Request, "sessionId", "");
                        // FileUpload returns the status text and does not end the response itself.
                        Response.Write(FileUpload());
                    }
                    catch (Exception ex)
                    {
                        Response.Write(string.Format("error:  Upload error! {0}", ex.Message));
                    }
                }
                else if (Token == "thumbnail")
                {
                    // Serves either a cached thumbnail, the original picture or a default image,
                    // depending on the ID and size parameters.
                    PushThumbnail();
                }
                else if (Token == "autotag")
                {
                    CreateAutocompletionTag();
                }
                else if (Token == "rss")
                {
                    CreateRssFeeds();
                }
                else if (Token == "sitemap")
                {
                    PushSiteMap();
                }
                else if (Token.ToLower() == "picturelist")
                {
                    PushPictureList();
                }
                else if (Token.ToLower() == "pictureitem")
                {
                    PushPictureItem();
                }
                else if (Token.ToLower() == "photolisthtml")
                {
                    PushPhotoListHtml();
                }
                else if (Token.ToLower() == "photolistsort")
                {
                    // Applies sort values posted as JSON to album-photo link rows.
                    PhotoListSort();
                }
                else if (Token.ToLower() == "deletephotoitem")
                {
                    DeletePhotoItem();
                }
                else if (Token.ToLower() == "editphotoitem")
                {
                    EditPhotoItem();
                }
                else if (Token.ToLower() == "ajaxalbums")
                {
                    // Returns one page of albums as JSON for incremental loading.
                    PushAjaxAlbums();
                }
            }
        }


        #region 上传文件

        /// <summary>
        /// 添加图片。
        /// </summary>
        public string FileUpload()
        {
            // Returns a status line that begins "file:" on success or "error:" on failure. It
            // returns an empty string when the request carries no FileData file, and the caller
            // writes the text to the response as it is.
            string result = string.Empty;
            HttpPostedFile PostedFile = Request.Files["FileData"];
            if (PostedFile != null)
            {
                NorteNor_PhotoAlbums_Photo DataItem = new NorteNor_PhotoAlbums_Photo();
                // A missing ID defaults to 0, and the save path below is still built with 0 as its
                // folder segment.
                DataItem.AlbumID = WebHelper.GetIntParam(Request, "AlbumID", 0);
                DataItem.ModuleId = WebHelper.GetIntParam(Request, "ModuleId", 0);
                DataItem.PortalId = WebHelper.GetIntParam(Request, "PortalId", 0);
                DataItem.FileName = Path.GetFileName(PostedFile.FileName);
                // Integer division stores whole kilobytes, rounded down. For example, 1500 bytes
                // gives 1 and anything under 1024 bytes gives 0. The album's AlbumSize is summed
                // from these values.
                DataItem.FileSize = PostedFile.ContentLength / 1024;
                // The MIME type comes from the extension without its dot, not from the file
                // content.
                DataItem.FileMeta = FileSystemUtils.GetContentType(Path.GetExtension(DataItem.FileName).Replace(".", ""));
                // The name is the file name up to its last dot, so "a.b.jpg" gives "a.b". A name
                // with no dot makes LastIndexOf return -1 and Remove throw, and Page_Load's catch
                // then writes the error line.
                DataItem.Name = DataItem.FileName.Remove(DataItem.FileName.LastIndexOf("."));
                DataItem.FileSuffix = Path.GetExtension(DataItem.FileName).Replace(".", "");
                // a file type the portal refuses is not saved
                if (!FileSystemUtils.IsAllowedExtension(DataItem.FileSuffix))
                    return string.Format("error: {0} Upload error!", DataItem.FileName);
                // Every uploaded photo starts with Normal status, which is the status all the
                // listing queries filter on.
                DataItem.Status = (int)Photo_Status.Normal;
                try
                {
                    // Reading the size and EXIF data is best effort. If the stream is not a
                    // readable image, the empty catch leaves width, height and Exif unset and the
                    // upload goes on.
                    Image img = EXIFMetaData.FromStream(PostedFile.InputStream);
                    DataItem.ImageWidth = img.Width;
                    DataItem.ImageHeight = img.Height;
                    DataItem.Exif = Common.Serialize(new EXIFMetaData().GetEXIFMetaData(img));
                }
                catch
                {
                }
                // Creation and last-change time are the same instant on insert, and the same goes
                // for the user fields below.
                DataItem.CreateTime = DataItem.LastTime = DateTime.Now;
                DataItem.LastIP = WebHelper.UserHost;
                DataItem.CreateUser = DataItem.LastUser = UserId;
                // The physical folder is keyed by module and album, so the same file name can
                // exist in different albums without clashing.
                string savePath = string.Format("{0}NorteNor_PhotoAlbums\\{1}\\{2}\\{3}", PortalSettings.HomeDirectoryMapPath, DataItem.ModuleId, DataItem.AlbumID, DataItem.FileName);
                FileInfo fi = new FileInfo(savePath);
                int copyNumber = 1;
                // Collision loop. If "photo.jpg" exists it tries "photo_1.jpg", then
                // "photo_2.jpg", and so on until a name is free. The final name is the one stored
                // in the row and reported back.
                while (fi.Exists)
                {
                    DataItem.FileName = string.Format("{0}_{1}.{2}", DataItem.Name, copyNumber, DataItem.FileSuffix);
                    savePath = string.Format("{0}NorteNor_PhotoAlbums\\{1}\\{2}\\{3}", PortalSettings.HomeDirectoryMapPath, DataItem.ModuleId, DataItem.AlbumID, DataItem.FileName);
                    fi = new FileInfo(savePath);
                    copyNumber++;
                }
                try
                {
                    // The album folder is created on the first upload to that album.
                    if (!fi.Directory.Exists)
                    {
                        fi.Directory.Create();
                    }
                    PostedFile.SaveAs(savePath);
                }
                catch (Exception ex)
                {
                    // A failed save returns before any database row is written, so the row and the
                    // file stay consistent.
                    return string.Format("error: {0} Upload error! {1}", DataItem.FileName, ex.Message);
                }
                // The scalar query asks for the Sort of the photos in this module and album,
                // ordered descending, so the first value is the highest Sort. The new photo takes
                // that value plus 2, which places it last. With no photos, a null scalar converts
                // to 0 and the photo gets Sort 2.
                QueryParam qp = new QueryParam();
                qp.ReturnFields = qp.Orderfld = "Sort";
                qp.OrderType = (int)EnumOrderType.Desc;
                qp.Where.Add(new SearchParam("ModuleId", DataItem.ModuleId, SearchType.Equal));
                qp.Where.Add(new SearchParam("AlbumID", DataItem.AlbumID, SearchType.Equal));
                DataItem.Sort = Convert.ToInt32(NorteNor_PhotoAlbums_Photo.FindScalar(qp)) + 2;
                // The album is updated only when the insert reports success. DataItem.ID is used
                // as the cover below, so it must hold the new key after Insert.
                if (DataItem.Insert() > 0)
                {
                    // The album is loaded for edit and then saved back, so its counters are
                    // changed with a read and a write rather than inside one statement.
                    NorteNor_PhotoAlbums_Album albumInfo = NorteNor_PhotoAlbums_Album.FindByKeyForEdit(DataItem.AlbumID);
                    // The cover is reassigned when the album has none or counts no photos, so the
                    // first upload to an empty album becomes its cover.
                    if (albumInfo.AdditionalPicture <= 0 || albumInfo.PhotoCount <= 0)
                    {
                        albumInfo.AdditionalPicture = DataItem.ID;
                    }
                    albumInfo.AlbumSize = albumInfo.AlbumSize + DataItem.FileSize;
                    albumInfo.PhotoCount++;
                    albumInfo.Update();
                    result = string.Format("file: {0} Upload success!", DataItem.FileName);
                }
                else
                {
                    result = string.Format("error: {0} Upload error!", DataItem.FileName);
                }
            }
            return result;
        }
        #endregion

        #region 输出图片
        private void PushThumbnail()
        {
            // The defaults are a 200 by 200 box in AUTO mode. How each mode scales is decided
            // inside GenerateThumbnail.
            int ID = WebHelper.GetIntParam(Request, "ID", 0);
            int width = WebHelper.GetIntParam(Request, "width", 200);
            int height = WebHelper.GetIntParam(Request, "height", 200);
            string mode = WebHelper.GetStringParam(Request, "mode", "AUTO");
            // The type chooses the fallback image. That fallback is served when the ID is 0, when
            // no photo row is found, or when the computed file is missing.
            string phototype = WebHelper.GetStringParam(Request, "PhotoType", "photo").ToLower();
            string fullpath = string.Empty;
            if (phototype == "album")
                fullpath = MapPath(string.Format("{0}/Resource/images/DefaultAlbum.png", this.TemplateSourceDirectory));
            else
                fullpath = MapPath(string.Format("{0}/Resource/images/DefaultPhoto.png", this.TemplateSourceDirectory));
            if (ID > 0)
            {
                // The photo is looked up only by ID, and its module and album come from the row
                // rather than from the request.
                NorteNor_PhotoAlbums_Photo PhotoItem = NorteNor_PhotoAlbums_Photo.FindByID(ID);
                if (PhotoItem != null && PhotoItem.ID > 0)
                {
                    string sourcePath = string.Format("{0}NorteNor_PhotoAlbums\\{1}\\{2}\\{3}", PortalSettings.HomeDirectoryMapPath, PhotoItem.ModuleId, PhotoItem.AlbumID, PhotoItem.FileName);
                    // When both width and height are 0 or negative, the full-size original is
                    // served and no thumbnail is cached.
                    if (width > 0 || height > 0)
                    {
                        // The cache name joins photo ID, size, mode and suffix. For example, ID
                        // 42, width 200, height 150, mode "W" and suffix "jpg" give
                        // thumbnails\{ModuleId}\42_200_150_W.jpg. Path.GetFileName keeps only the
                        // last segment of mode after backslashes become slashes, so mode adds a
                        // single name part. Each size and mode pair gets its own cached file.
                        string thumbnailPath = string.Format("{0}NorteNor_PhotoAlbums\\thumbnails\\{1}\\{2}_{3}_{4}_{5}.{6}", PortalSettings.HomeDirectoryMapPath, PhotoItem.ModuleId, PhotoItem.ID, width, height, Path.GetFileName(mode.Replace("\\", "/")), PhotoItem.FileSuffix);
                        FileInfo fi = new FileInfo(thumbnailPath);
                        if (!fi.Directory.Exists)
                        {
                            fi.Directory.Create();
                        }
                        // On a cache miss, generation is queued on a pool thread and this request
                        // serves the original. A later request for the same size then finds the
                        // file. Two requests that arrive before generation finishes both see no
                        // file, and both queue the work.
                        if (!fi.Exists)
                        {
                            CreateThumbnailSetting css = new CreateThumbnailSetting();
                            css.PictureFullUrl = sourcePath;
                            css.ThumbnailPath = thumbnailPath;
                            css.Thumbnail_Width = width;
                            css.Thumbnail_Height = height;
                            css.Thumbnail_Mode = mode;
                            ManagedThreadPool.QueueUserWorkItem(new WaitCallback(this.ThreadCreateThumbnail), css);
                            fullpath = sourcePath;
                        }
                        else
                        {
                            fullpath = thumbnailPath;
                        }
                    }
                    else
                    {
                        fullpath = sourcePath;
                    }
                }
            }
            // Every path in this method ends here, with one of the three candidate files.
            PushPicture(fullpath);
        }

        public void PushPicture(string FullName)
        {
            // If the file does not exist, nothing is written and the request goes on without an
            // image body.
            FileInfo fi = new FileInfo(FullName);
            if (fi.Exists)
            {
                Response.Clear();
                // The name is URL-encoded so that spaces and non-ASCII characters survive the
                // header. Content-length is the size of the file on disk.
                Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(fi.Name));
                Response.AddHeader("content-length", fi.Length.ToString());
                // The same image content type is sent for every file, whatever its suffix.
                Response.ContentType = "image/pjpeg";
                Response.Charset = "utf-8";
                Response.ContentEncoding = Encoding.UTF8;
                Response.WriteFile(fi.FullName);
                Response.Flush();
                // Response.End stops the page, so no page markup follows the image bytes.
                Response.End();
            }
        }
        #endregion

        #region 多线程生成缩略图
        /// <summary>
        /// 多线程生成缩略图
        /// </summary>
        /// <param name="Thumbnails"> 缩略图配置</param>
        public void ThreadCreateThumbnail(object Thumbnails)
        {
            // This runs on a pool thread after the request may already have finished. Everything
            // it needs therefore arrives in the setting object rather than from Request or the
            // page. A null object or an empty source path skips generation.
            CreateThumbnailSetting css = Thumbnails as CreateThumbnailSetting;
            if (css != null && !string.IsNullOrEmpty(css.PictureFullUrl))
            {
                GenerateThumbnail.PushThumbnail(css.PictureFullUrl, css.ThumbnailPath, css.Thumbnail_Width, css.Thumbnail_Height, css.Thumbnail_Mode);
            }
        }
        #endregion

        #region 建立标签自动完成列表
        /// <summary>
        /// 建立标签自动完成列表
        /// </summary>
        public void CreateAutocompletionTag()
        {
            // Produces a JSON array of at most 9 tag suggestions for the typed term, matched with
            // LIKE among this portal's tags.
            string searchValue = WebHelper.GetStringParam(Request, "term", "");
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(searchValue))
            {
                QueryParam qp = new QueryParam();
                qp.Where.Add(new SearchParam("PortalId", this.PortalSettings.PortalId, SearchType.Equal));
                qp.Where.Add(new SearchParam("ContentText", searchValue, SearchType.Like));
                // 15 rows are fetched, but the loop below writes at most 9, so the extra rows only
                // fill places left by skipped duplicates.
                qp.PageSize = 15;
                int count = 0;
                List<string> list = new List<string>();
                List<NorteNor_PhotoAlbums_Tags> Tags = NorteNor_PhotoAlbums_Tags.FindAll(qp, out count);
                sb.Append("[");
                for (int i = 0; i < Tags.Count; i++)
                {
                    // A tag is dropped when any label already listed contains its text. For
                    // example, "beach" is dropped after "sunset beach". Once 9 labels are listed,
                    // the rest are skipped.
                    if (list.Exists(r1 => r1.IndexOf(Tags[i].ContentText) >= 0) || list.Count >= 9)
                    {
                        continue;
                    }
                    // The comma depends on the loop index. Index 0 is never skipped because the
                    // list is still empty then, so the first object written has no comma in front
                    // of it.
                    if (i != 0)
                    {
                        sb.Append(",");
                    }
                    // Label and value carry the same text, and id is the tag row's key.
                    // JavaScriptStringEncode escapes quotes and backslashes, so the hand-built
                    // JSON stays well formed.
                    sb.AppendFormat("{{ \"id\": \"{0}\", \"label\": \"{1}\", \"value\": \"{1}\" }}", Tags[i].ID, HttpUtility.JavaScriptStringEncode(Tags[i].ContentText));
                    list.Add(Tags[i].ContentText);
                }
                sb.Append("]");
            }
            // An empty term writes an empty body rather than "[]".
            Response.Write(sb.ToString());
            Response.End();
        }
        #endregion

        #region Rss feed
        /// <summary>
        /// 建立Rss feed
        /// </summary>
        private void CreateRssFeeds()
        {
            Feed feed = new Feed();
            Channel channel = new Channel();
            // The channel title is the portal name, and the link below points at the current tab.
            feed.Channel.title = PortalSettings.PortalName;
            feed.Channel.link = string.Format("http://{0}", WebHelper.GetHomeUrl());
            feed.Channel.link = Globals.NavigateURL(TabId);
            if (feed.Channel.link.ToLower().IndexOf("http://") < 0)
            {
                feed.Channel.link = string.Format("http://{0}{1}", WebHelper.GetHomeUrl(), feed.Channel.link);
            }
            // Newest albums come first by ID, limited to FeedSize. BindSearch supplies the
            // filters, so the Search, Tag, Category, Calendar and Archive query values narrow the
            // feed in the same way as elsewhere.
            QueryParam qp = new QueryParam();
            qp.Orderfld = "ID";
            qp.OrderType = (int)EnumOrderType.Desc;
            qp.PageSize = this.FeedSize;
            qp.Where = BindSearch();
            int Count = 0;
            List<NorteNor_PhotoAlbums_Album> AlbumList = NorteNor_PhotoAlbums_Album.FindAll(qp, out Count);
            if (AlbumList.Count > 0)
            {
                foreach (NorteNor_PhotoAlbums_Album Item in AlbumList)
                {
                    Item titem = new Item();
                    titem.title = Item.Title;
                    // pubDate uses the server's default DateTime text format.
                    titem.pubDate = Item.PublishTime.ToString();
                    if (this.FeedExcerpt == 1)
                        titem.description = HttpUtility.HtmlDecode(Item.ContentText);
                    else
                        titem.description = Item.Summary;
                    // When the album has a cover, an img tag with an absolute src is put in front
                    // of the description, capped at 300px wide for readers that render HTML.
                    if (Item.AdditionalPicture > 0)
                    {
                        NorteNor_PhotoAlbums_Photo PhotoItem = NorteNor_PhotoAlbums_Photo.FindByID(Item.AdditionalPicture);
                        if (PhotoItem != null && PhotoItem.ID > 0)
                        {
                            string src = string.Format("{0}NorteNor_PhotoAlbums/{1}/{2}/{3}", PortalSettings.HomeDirectory, PhotoItem.ModuleId, PhotoItem.AlbumID, PhotoItem.FileName);
                            if (src.ToLower().IndexOf("http://") < 0)
                            {
                                src = string.Format("http://{0}{1}", WebHelper.GetHomeUrl(), src);
                            }
                            titem.description = string.Format("<img src=\"{0}\" style=\"max-width:300px;\" /> <br /> {1}", src, titem.description);
                        }
                    }

                    // Item links point at the tab stored in Settings_TabID with an ID query value,
                    // not at the tab serving this request.
                    string link =Globals.NavigateURL(Settings_TabID,  "", "ID=" + Item.ID);
                    if (link.ToLower().IndexOf("http://") < 0)
                    {
                        link = string.Format("http://{0}{1}", WebHelper.GetHomeUrl(), link);
                    }

                    titem.link = link;

                    feed.Channel.Items.Add(titem);
                }
            }
            // The feed object writes the collected channel and items to the response.
            feed.FlushRSS();
        }
        #endregion

        #region 文章友好URL

        /// <summary>
        /// 文章友好URL
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        public string ArticleFriendlyUrl(NorteNor_PhotoAlbums_Album DataItem)
        {
            // Builds "~/default.aspx?tabid={TabId}&ID={id}" and adds "&language={culture}" only
            // when the current culture differs from the portal default. For example, tab 55, album
            // 7 and culture fr-FR on an en-US portal give
            // "~/default.aspx?tabid=55&language=fr-FR&ID=7". DNN's FriendlyUrl then rewrites it
            // using the title slug.
            string tablink = string.Empty;
            string linkstr = string.Format("&ID={0}", DataItem.ID);
            string friendlyName = Common.CreateFriendlySlug(DataItem.Title);
            if (this.PortalSettings.DefaultLanguage != Common.GetCurrentCulture())
                tablink = "~/default.aspx?tabid=" + TabId + "&language=" + Common.GetCurrentCulture() + linkstr;
            else
                tablink = "~/default.aspx?tabid=" + TabId + "" + linkstr;
            return Globals.FriendlyUrl(TabInfo, tablink, friendlyName);
        }
        #endregion  文章友好URL

        #region 构建基础查询

        /// <summary>
        /// 构建基础查询
        /// </summary>
        /// <returns></returns>
        private List<SearchParam> BindSearch()
        {
            // Three filters are always present: this module, Normal status, and published no later
            // than now, so future-dated albums stay hidden. The other filters are added only when
            // the request carries them.
            List<SearchParam> listSearchParam = new List<SearchParam>();
            listSearchParam.Add(new SearchParam("ModuleId", this.ModuleId, SearchType.Equal));
            listSearchParam.Add(new SearchParam("Status", (int)Photo_Status.Normal, SearchType.Equal));
            listSearchParam.Add(new SearchParam("PublishTime", DateTime.Now, SearchType.LtEqual));
            //搜索值
            string searchValue = WebHelper.GetStringParam(Request, "Search", "");
            if (!string.IsNullOrEmpty(searchValue))
            {
                listSearchParam.Add(new SearchParam("Title", searchValue, SearchType.Like));
            }
            //标签
            string tag = WebHelper.GetStringParam(Request, "Tag", "");
            if (!string.IsNullOrEmpty(tag))
            {
                listSearchParam.Add(new SearchParam("Tags", tag, SearchType.Like));
            }
            //栏目
            int category = WebHelper.GetIntParam(Request, "Category", 0);
            if (category > 0)
            {
                // The category ID is turned into a list of album IDs from the relationship table,
                // which the album query then matches with IN.
                listSearchParam.Add(new SearchParam("ID", NorteNor_PhotoAlbums_Category_Relationships.BuilderAlbumIDs(category), SearchType.In));
            }
            //日历
            DateTime day = WebHelper.GetDateTimeParam(Request, "Calendar", DateTime.MinValue);
            // Calendar covers the whole day through the next midnight. Both ends are inclusive, so
            // an album published exactly at the next midnight is also included.
            if (day != DateTime.MinValue)
            {
                listSearchParam.Add(new SearchParam("PublishTime", day, SearchType.GtEqual));
                listSearchParam.Add(new SearchParam("PublishTime", day.AddDays(1), SearchType.LtEqual));
            }
            //日期归档
            string archive = WebHelper.GetStringParam(Request, "Archive", "");
            if (!string.IsNullOrEmpty(archive))
            {
                // Archive is expected as "year-month". Adding "-01" makes it the first day of that
                // month. The upper bound is the first of the next month, and it is inclusive. Text
                // that does not parse makes Convert.ToDateTime throw, and nothing here catches
                // that.
                DateTime firstInMonth = Convert.ToDateTime(string.Format("{0}-01", archive));
                DateTime lastInMonth = firstInMonth.AddMonths(1);
                listSearchParam.Add(new SearchParam("PublishTime", firstInMonth, SearchType.GtEqual));
                listSearchParam.Add(new SearchParam("PublishTime", lastInMonth, SearchType.LtEqual));
            }
            return listSearchParam;
        }
        #endregion

        #region 创建站点地图

        /// <summary>
        /// Exceptions are swallowed, so a failure partway through leaves a partial XML document
        /// with no error reported.
        /// </summary>
        private void PushSiteMap()
        {
            try
            {
                // The content type and encoding are set before any XML is written, so the
                // declaration and the header agree on UTF-8.
                Response.ContentType = "text/xml";
                Response.ContentEncoding = Encoding.UTF8;
                BuildSiteMap(Response.Output, PortalSettings.PortalId);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Writes one urlset with a url entry for each category first, then for each published
        /// album. Each entry is produced through BuildURL on the shared writer.
        /// </summary>
        private void BuildSiteMap(TextWriter textWriter, int PortalID)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = Encoding.UTF8;
            settings.OmitXmlDeclaration = false;
            XmlWriter writer = XmlWriter.Create(textWriter, settings);
            writer.WriteStartElement("urlset", "http://www.sitemaps.org/schemas/sitemap/0.9");
            // Declares the xsi prefix on the root so that the schemaLocation attribute on the next
            // line can use it.
            writer.WriteAttributeString("xmlns", "xsi", null, @"http://www.w3.org/2001/XMLSchema-instance");
            writer.WriteAttributeString("xsi", "schemaLocation", null, @"http://www.sitemaps.org/schemas/sitemap/0.9");
            int TabCount = 0;
            int ArticleCount = 0;
            string URL;
            //栏目
            QueryParam qp = new QueryParam();
            qp.Where.Add(new SearchParam("ModuleId", ModuleId, SearchType.Equal));
            int Count = 0;
            List<NorteNor_PhotoAlbums_Categorys> Cates = NorteNor_PhotoAlbums_Categorys.FindAll(qp, out Count);
            if (Cates != null && Cates.Count > 0)
            {
                foreach (NorteNor_PhotoAlbums_Categorys item in Cates)
                {
                    // Categories are capped at a fixed 1000, which is separate from the
                    // SitemapSize setting that limits albums.
                    if (TabCount < 1000)
                    {
                        TabCount++;
                        URL = Globals.NavigateURL(TabId, "", "CategoryID=" + item.ID);
                        // When the request's host does not appear in the URL, AddHTTP puts the
                        // scheme and host in front, which makes every loc absolute.
                        if (URL.ToLower().IndexOf(Request.Url.Authority.ToLower()) == -1)
                        {
                            URL = Globals.AddHTTP(Request.Url.Authority) + URL;
                        }
                        // The category entry uses the default priority and frequency, with its
                        // LastTime as lastmod.
                        BuildURL(writer, URL, this.SitemapPriority, this.SitemapChangefreq, item.LastTime);
                    }
                }
            }

            //文章
            qp = new QueryParam();
            // The album query uses SitemapSize as its page size, and the loop counter below
            // applies the same cap again.
            qp.PageSize = this.SitemapSize;
            qp.Orderfld = "ID";
            qp.Where.Add(new SearchParam("ModuleId", ModuleId, SearchType.Equal));
            qp.Where.Add(new SearchParam("Status", (int)Photo_Status.Normal, SearchType.Equal));
            qp.Where.Add(new SearchParam("PublishTime", DateTime.Now, SearchType.LtEqual));
            Count = 0;
            List<NorteNor_PhotoAlbums_Album> AlbumList = NorteNor_PhotoAlbums_Album.FindAll(qp, out Count);
            if (AlbumList != null && AlbumList.Count > 0)
            {
                foreach (NorteNor_PhotoAlbums_Album item in AlbumList)
                {
                    if (ArticleCount < this.SitemapSize)
                    {
                        ArticleCount++;
                        URL = ArticleFriendlyUrl(item);
                        if (URL.ToLower().IndexOf(Request.Url.Authority.ToLower()) == -1)
                        {
                            URL = Globals.AddHTTP(Request.Url.Authority) + URL;
                        }
                        //权重
                        string priority = TemplateFormat.ViewItemSettingByStatic(item, "Sitemap_Priority", this.SitemapPriority).ToString();
                        //频率
                        string changefreq = TemplateFormat.ViewItemSettingByStatic(item, "Sitemap_Changefreq", this.SitemapChangefreq).ToString();
                        BuildURL(writer, URL, priority, changefreq, item.PublishTime);
                    }
                }
            }
            // Close flushes the buffered XML into Response.Output. Without it, the tail of the
            // document would never be written.
            writer.WriteEndElement();
            writer.Close();
        }

        private void BuildURL(XmlWriter writer, string URL, string priority, string changefreq, DateTime lastmod)
        {
            writer.WriteStartElement("url");
            writer.WriteElementString("loc", URL);
            // lastmod carries only the date part, in yyyy-MM-dd form.
            writer.WriteElementString("lastmod", lastmod.ToString("yyyy-MM-dd"));
            writer.WriteElementString("changefreq", changefreq);
            writer.WriteElementString("priority", priority);
            writer.WriteEndElement();
        }
        #endregion


        #region Ajax加载相册

        /// <summary>
        /// Returns one page of albums as a JSON object keyed by position. Each entry holds the
        /// album's columns, its URLs, its photos, its item settings and its categories. The order
        /// comes from the request's Sequence value or, when that is absent, from the module's
        /// Sortby setting.
        /// </summary>
        public void PushAjaxAlbums()
        {
            //皮肤
            XmlDBEntity templateDB = this.Setting_SkinDB;
            QueryParam queryParam = new QueryParam();
            //排序设置
            int seq = WebHelper.GetIntParam(Request, "Sequence", -1);
            // Sequence of 0 or more picks the order from the request. The default -1 falls back to
            // the module's Sortby setting in the else branch.
            if (seq >= 0)
            {
                queryParam.OrderType = (int)Ordering.DESC;
                if (seq == (int)EnumAlbumSequence.Latest)
                {
                    queryParam.Orderfld = "ID";
                }
                else if (seq == (int)EnumAlbumSequence.Hottest_Comments)
                {
                    // The order text carries its own direction. For example, Hottest_Comments
                    // gives "CommentCount desc,ID", with ID as the tie-breaker.
                    queryParam.Orderfld = string.Format("{0} desc,{1}", "CommentCount", "ID");
                }
                else if (seq == (int)EnumAlbumSequence.Hottest_View)
                {
                    queryParam.Orderfld = string.Format("{0} desc,{1}", "ViewCount", "ID");
                }
                else
                {
                    queryParam.Orderfld = string.Format("{0} desc,{1}", "Sort", "ID");
                }
            }
            else //小工具排序，覆盖项目默认设置
            {
                if (Sortby == (int)Photo_Albums_Sort.ALPHASC)
                {
                    queryParam.Orderfld = string.Format("{0} asc,{1}", "Title", "ID");
                }
                else if (Sortby == (int)Photo_Albums_Sort.ALPHDESC)
                {
                    queryParam.Orderfld = string.Format("{0} desc,{1}", "Title", "ID");
                }
                else if (Sortby == (int)Photo_Albums_Sort.PUBLISHASC)
                {
                    queryParam.Orderfld = string.Format("{0} asc,{1}", "PublishTime", "ID");
                }
                else if (Sortby == (int)Photo_Albums_Sort.PUBLISHDESC)
                {
                    queryParam.Orderfld = string.Format("{0} desc,{1}", "PublishTime", "ID");
                }
                else if (Sortby == (int)Photo_Albums_Sort.SORT)
                {
                    // Sort and the final default are the only Sortby choices that also set
                    // OrderType, so the other choices keep QueryParam's default order type.
                    queryParam.Orderfld = string.Format("{0} desc,{1}", "Sort", "ID");
                    queryParam.OrderType = (int)Ordering.DESC;
                }
                else
                {
                    queryParam.Orderfld = "ID";
                    queryParam.OrderType = (int)Ordering.DESC;
                }
            }
            //分页
            queryParam.PageIndex = WebHelper.GetIntParam(Request, "PageIndex", 2);
            queryParam.PageSize = WebHelper.GetIntParam(Request, "PageSize", 10);
            queryParam.FirstScreen = WebHelper.GetIntParam(Request, "PlusSize", 0);
            //搜索条件
            queryParam.Where.Add(new SearchParam("ModuleId", ModuleId, SearchType.Equal));
            queryParam.Where.Add(new SearchParam("Status", (int)Photo_Status.Normal, SearchType.Equal));
            queryParam.Where.Add(new SearchParam("PublishTime", DateTime.Now, SearchType.LtEqual));
            // Unlike BindSearch, this query also requires EndTime to be now or later, which
            // excludes expired albums.
            queryParam.Where.Add(new SearchParam("EndTime", DateTime.Now, SearchType.GtEqual));
            //条件分类
            string chooseCategories = WebHelper.GetStringParam(Request, "Categories", "");
            queryParam = CreateQueryByCategories(queryParam, chooseCategories);

            int count = 0;
            List<NorteNor_PhotoAlbums_Album> list = NorteNor_PhotoAlbums_Album.FindAll(queryParam, out count);
            // FindAll fills Pages. When the request asks for a page past the last one, the list is
            // emptied, so the client gets "{}" and can stop loading.
            if (queryParam.Pages < queryParam.PageIndex)
            {
                list = new List<NorteNor_PhotoAlbums_Album>();
            }


            Dictionary<string, object> jsonData = new Dictionary<string, object>();
            TemplateFormat tfrUtil = new TemplateFormat(this);
            //缩略图配置
            int width = WebHelper.GetIntParam(Request, "Thumbnail_Width", 200);
            int height = WebHelper.GetIntParam(Request, "Thumbnail_Height", 200);
            string mode = WebHelper.GetStringParam(Request, "Thumbnail_Mode", "W");
            foreach (NorteNor_PhotoAlbums_Album item in list)
            {
                // The keys are positions as strings ("0", "1", …), which keeps the query order in
                // the JSON object.
                int index = list.IndexOf(item);
                Dictionary<string, object> value = new Dictionary<string, object>();
                // Every mapped column is copied as a string through ConvertTo, so the client
                // receives text rather than typed values.
                foreach (FieldItem field in Entity<NorteNor_PhotoAlbums_Album>.Meta.Fields)
                {
                    value.Add(field.ColumnName, ConvertTo.FormatValueToString(item[field.ColumnName], field.Property.PropertyType));
                }
                value.Add("PublishDate", item.PublishTime.ToShortDateString());
                // PublishDateCN is 14 digits, from year to second, in the invariant culture, so it
                // sorts as plain text.
                value.Add("PublishDateCN", item.PublishTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));
                //链接到文章
                value.Add("AlbumUrl", tfrUtil.GoUrl(item));
                //缩略图
                value.Add("ThumbnailUrl", tfrUtil.ThumbnailUrl(item, width, height, mode));
                //封面图
                string pictureUrl = string.Format("{0}Resource/images/DefaultAlbum.png", this.ModulePath);
                // The cover falls back to the module's default album image when there is no cover
                // ID or no matching photo row.
                if (item.AdditionalPicture > 0)
                {
                    NorteNor_PhotoAlbums_Photo PhotoItem = NorteNor_PhotoAlbums_Photo.FindByKeyForEdit(item.AdditionalPicture);
                    if (PhotoItem != null && PhotoItem.ID > 0)
                    {
                        pictureUrl = string.Format("{0}NorteNor_PhotoAlbums/{1}/{2}/{3}", PortalSettings.HomeDirectory, PhotoItem.ModuleId, PhotoItem.AlbumID, PhotoItem.FileName);
                    }
                }
                value.Add("PictureUrl", pictureUrl);
                //正文
                if (value.ContainsKey("Summary"))
                {
                    // The summary is replaced by a version cut to 250 characters only when the
                    // entity has a Summary column.
                    value["Summary"] = tfrUtil.ViewSummary(item, 250);
                }
                //统计
                value.Add("Pages", queryParam.Pages);

                //相册相片
                List<NorteNor_PhotoAlbums_Photo> photos = NorteNor_PhotoAlbums_Photo.GetPhotosByAlbum(item);
                if (photos != null && photos.Count > 0)
                {
                    Dictionary<string, object> photoItem = new Dictionary<string, object>();
                    foreach (NorteNor_PhotoAlbums_Photo photo in photos)
                    {
                        Dictionary<string, object> photoValue = new Dictionary<string, object>();
                        foreach (FieldItem field in Entity<NorteNor_PhotoAlbums_Photo>.Meta.Fields)
                        {
                            photoValue.Add(field.ColumnName, ConvertTo.FormatValueToString(photo[field.ColumnName], field.Property.PropertyType));
                        }
                        photoValue.Add("PictureUrl", string.Format("{0}NorteNor_PhotoAlbums/{1}/{2}/{3}", PortalSettings.HomeDirectory, photo.ModuleId, photo.AlbumID, photo.FileName));
                        photoValue.Add("ThumbnailUrl", string.Format("{0}Resource_Service.aspx?Token=thumbnail&PortalId={1}&TabId={2}&ID={3}&width={4}&height={5}&mode={6}", this.ModulePath, this.PortalId, this.Settings_TabID, photo.ID, width, height, mode));
                        photoItem.Add(photo.ID.ToString(), photoValue);
                    }
                    value.Add("Photos", photoItem);
                }
                else
                {
                    // An empty dictionary makes Photos present on every album, even one without
                    // photos.
                    value.Add("Photos", new Dictionary<string, object>());
                }
                //配置项
                foreach (SettingEntity setting in this.Setting_ItemSettingDB)
                {
                    string key = setting.Name;
                    string tempValue = tfrUtil.ViewItemSettingT<string>(item, key, setting.DefaultValue);
                    //URL需另外处理
                    if (setting.ControlType == EnumControlType.Urls.ToString())
                    {
                        value.Add(key, ViewLinkUrl(tempValue, false));
                    }
                    else
                    {
                        value.Add(key, tempValue);
                    }
                }
                //所在栏目
                value.Add("Categories", tfrUtil.ViewCategoriesToString(item));
                //所在栏目链接
                value.Add("CategorieLinks", tfrUtil.ViewCategories(item));

                jsonData.Add(index.ToString(), value);
            }
            //序列化数据为JSON
            JavaScriptSerializer js = new JavaScriptSerializer();
            // Clearing first drops anything buffered, so the body holds only the JSON.
            Response.Clear();
            Response.Write(js.Serialize(jsonData));
            Response.End();
        }
        #endregion

        #region 获取相片列表
        /// <summary>
        /// Lists Normal-status photos ordered by ID. The default page size of int.MaxValue returns
        /// every such photo as one page.
        /// </summary>
        public void PushPictureList()
        {
            int Count = 0;
            QueryParam qp = new QueryParam();
            qp.Orderfld = "ID";
            qp.PageIndex = WebHelper.GetIntParam(Request, "PageIndex", 1);
            qp.PageSize = WebHelper.GetIntParam(Request, "PageSize", int.MaxValue);
            qp.Where.Add(new SearchParam("Status", (int)Photo_Status.Normal, SearchType.Equal));
            List<NorteNor_PhotoAlbums_Photo> list = NorteNor_PhotoAlbums_Photo.FindAll(qp, out Count);
            Dictionary<string, object> jsonData = new Dictionary<string, object>();
            TemplateFormat tfrUtil = new TemplateFormat();
            JavaScriptSerializer js = new JavaScriptSerializer();
            foreach (NorteNor_PhotoAlbums_Photo item in list)
            {
                int index = list.IndexOf(item);
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("Pages", qp.Pages);
                data.Add("ID", item.ID);
                data.Add("CreateTime", item.LastTime);
                // The display name is cut by leftx to 20 with "..." appended, while
                // PushPictureItem returns the full name.
                data.Add("Name", WebHelper.leftx(item.Name, 20, "..."));
                data.Add("Extension", item.FileSuffix);
                // The thumbnail goes through ViewLinkUrl with a MediaID value and the one-argument
                // overload, so it resolves through GetPhotoExtension.
                string JsonUrl = ViewLinkUrl(String.Format("MediaID={0}", item.ID));
                data.Add("ThumbnailUrl", JsonUrl);
                data.Add("FileUrl", GetPhotoPath(item));

                data.Add("Thumbnail",
                    String.Format("<img style=\"border-width:0px; max-height:60px;max-width:80px;\"  src=\"{0}\"  /> ", JsonUrl)
                    );

                //判断文件类型

                if (!String.IsNullOrEmpty(item.FileSuffix) && "gif,jpg,jpeg,bmp,png".IndexOf(item.FileSuffix, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    data.Add("IsVideo", false);
                    data.Add("IsPicture", true);
                }
                else if (!String.IsNullOrEmpty(item.FileSuffix) && "mp4,mkv,avi,ogv,webm,m4v".IndexOf(item.FileSuffix, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    data.Add("IsVideo", true);
                    data.Add("IsPicture", false);
                    // The switch is case-sensitive, so only lower-case suffixes get a format flag.
                    // mkv and avi get IsVideo without any format flag.
                    switch (item.FileSuffix)
                    {
                        case "mp4":
                            {
                                data.Add("IsMp4", true);
                                break;
                            }
                        case "m4v":
                            {
                                data.Add("IsM4v", true);
                                break;
                            }
                        case "ogv":
                            {
                                data.Add("IsOgv", true);
                                break;
                            }
                        case "webm":
                            {
                                data.Add("IsWebm", true);
                                break;
                            }
                    }
                }
                else if (!String.IsNullOrEmpty(item.FileSuffix) && "flv,swf".IndexOf(item.FileSuffix, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    data.Add("IsFlash", true);
                    data.Add("IsPicture", false);
                    // A new Guid is made for every flash item on every request. The flash branch
                    // sets no IsVideo key.
                    data.Add("Guid", Guid.NewGuid().ToString());
                }
                else
                {
                    data.Add("IsVideo", false);
                    data.Add("IsPicture", false);

                }

                //对每张相片的json对象序列化
                data.Add("Json", js.Serialize(data));

                jsonData.Add(index.ToString(), data);
            }
            //序列化数据为JSON
            Response.Clear();
            Response.Write(js.Serialize(jsonData));
            Response.End();
        }
        #endregion

        #region 获取单张相片对象
        public void PushPictureItem()
        {
            JavaScriptSerializer js = new JavaScriptSerializer();
            Dictionary<string, object> data = new Dictionary<string, object>();
            // A missing, zero or unknown MediaID returns "{}".
            int MediaID = WebHelper.GetIntParam(Request, "MediaID", 0);
            if (MediaID > 0)
            {
                // The fields match those PushPictureList writes, except for Pages and the type
                // flags, and Name is not shortened.
                NorteNor_PhotoAlbums_Photo item = NorteNor_PhotoAlbums_Photo.FindByKeyForEdit(MediaID);
                if (item != null && item.ID > 0)
                {
                    data.Add("ID", item.ID);
                    data.Add("CreateTime", item.LastTime);
                    data.Add("Name", item.Name);
                    data.Add("Extension", item.FileSuffix);
                    string JsonUrl = ViewLinkUrl(String.Format("MediaID={0}", item.ID));
                    data.Add("ThumbnailUrl", JsonUrl);
                    data.Add("FileUrl", GetPhotoPath(item));

                    data.Add("Thumbnail",
                        String.Format("<img style=\"border-width:0px; max-height:60px;max-width:80px;\"  src=\"{0}\"  /> ", JsonUrl)
                        );
                }
            }
            //序列化数据为JSON
            Response.Clear();
            Response.Write(js.Serialize(data));
            Response.End();
        }
        #endregion

        #region 视图文件链接

        /// <summary>
        /// 视图文件链接
        /// </summary>
        /// <param name="UrlValue"></param>
        /// <returns></returns>
        public string ViewLinkUrl(string UrlValue)
        {
            // The one-argument form resolves MediaID values through GetPhotoExtension.
            return ViewLinkUrl(UrlValue, true);
        }
        /// <summary>
        /// 视图文件链接
        /// </summary>
        /// <param name="UrlValue"></param>
        /// <returns></returns>
        public string ViewLinkUrl(string UrlValue, bool IsPhotoExtension)
        {
            // The prefixes are tested in the order FileID=, MediaID=, TabID=, and the first match
            // wins. Any other text comes back unchanged. Null, "" and "0" give "".
            string url = string.Empty;
            if (!string.IsNullOrEmpty(UrlValue) && UrlValue != "0")
            {
                //文件ID
                if (UrlValue.IndexOf("FileID=", StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    int fileId = 0;
                    // Stripping the prefix must leave a positive integer. Otherwise url stays "".
                    if (int.TryParse(UrlValue.Replace("FileID=", ""), out fileId) && fileId > 0)
                    {
                        FileController fsDb = new FileController();
                        DotNetNuke.Services.FileSystem.FileInfo fi = fsDb.GetFileById(fileId, PortalId);
                        if (fi != null && fi.FileId > 0)
                        {
                            // The file path is the portal home directory, then the file's folder,
                            // then its URL-path-encoded name. A file that is not found gives "".
                            url = string.Format("{0}{1}{2}", PortalSettings.HomeDirectory, fi.Folder, HttpUtility.UrlPathEncode(fi.FileName));
                        }
                    }
                }
                //媒体库ID
                else if (UrlValue.IndexOf("MediaID=", StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    // MediaID values start from the module's no_image picture, so an unknown or
                    // invalid ID still yields an image URL.
                    url = string.Format("{0}Resource/images/no_image.png", ModulePath);
                    int fileId = 0;
                    if (int.TryParse(UrlValue.Replace("MediaID=", ""), out fileId) && fileId > 0)
                    {
                        NorteNor_PhotoAlbums_Photo item = NorteNor_PhotoAlbums_Photo.FindByID(fileId);
                        if (item != null && item.ID > 0)
                        {
                            // The flag chooses between GetPhotoExtension and GetPhotoPath for the
                            // photo row.
                            if (IsPhotoExtension)
                            {
                                url = HttpUtility.UrlPathEncode(GetPhotoExtension(item));
                            }
                            else
                            {
                                url = HttpUtility.UrlPathEncode(GetPhotoPath(item));
                            }
                        }
                    }
                }
                //页面链接
                else if (UrlValue.IndexOf("TabID=", StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    // What follows "TabID=" must be an integer, or Convert.ToInt32 throws.
                    url = Globals.NavigateURL(Convert.ToInt32(UrlValue.Replace("TabID=", "")), false, PortalSettings, Null.NullString, "", "");
                }
                else
                {
                    url = UrlValue;
                }
            }
            return url;
        }

        #endregion

        #region 获取相册相片列表

        /// <summary>
        /// 获取相册相片列表
        /// </summary>
        public void PushPhotoListHtml()
        {
            // Returns the album's photo link rows as JSON, ordered by Sort ascending. With AlbumID
            // 0 or missing, nothing is written here.
            int albumId = WebHelper.GetIntParam(Request, "AlbumID", 0);
            if (albumId > 0)
            {
                int Count = 0;
                QueryParam qp = new QueryParam();
                qp.Orderfld = "Sort";
                qp.OrderType = (int)EnumOrderType.Asc;
                qp.PageIndex = WebHelper.GetIntParam(Request, "PageIndex", 1);
                qp.PageSize = WebHelper.GetIntParam(Request, "PageSize", int.MaxValue);

                // An optional PhotoID narrows the rows to that one photo within the album.
                int photoId = WebHelper.GetIntParam(Request, "PhotoID", 0);
                if (photoId > 0)
                {
                    qp.Where.Add(new SearchParam("PhotoID", photoId, SearchType.Equal));
                }
                qp.Where.Add(new SearchParam("AlbumID", albumId, SearchType.Equal));

                List<NorteNor_PhotoAlbums_AlbumPhoto> list = NorteNor_PhotoAlbums_AlbumPhoto.FindAll(qp, out Count);
                Dictionary<string, object> jsonData = new Dictionary<string, object>();
                TemplateFormat tfrUtil = new TemplateFormat();

                foreach (NorteNor_PhotoAlbums_AlbumPhoto item in list)
                {
                    int index = list.IndexOf(item);
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    NorteNor_PhotoAlbums_Photo albumPhoto = item.PhotoItem;
                    data.Add("ID", item.ID);
                    data.Add("PhotoID", item.PhotoID);
                    data.Add("Sort", item.Sort);
                    data.Add("CreateTime", item.LastTime);
                    // The title falls back to the linked photo's name when the link row has none.
                    data.Add("Title", string.IsNullOrEmpty(item.Title) ? albumPhoto.Name : item.Title);
                    data.Add("Description", item.Description);
                    // FileSize is stored in kilobytes and is formatted for display by
                    // ConvertFileSize.
                    data.Add("FileSize", Common.ConvertFileSize(albumPhoto.FileSize));



                    string imgUrl = string.Format("{0}Resource/images/no_image.png", this.ModulePath);
                    if (albumPhoto != null && albumPhoto.ID > 0)
                    {
                        // The thumbnail is always 200 by 200 in mode "W" through this page's
                        // thumbnail token. That matches PushAjaxAlbums' defaults, so both share
                        // the same cached file.
                        imgUrl = string.Format("{0}Resource_Service.aspx?Token=thumbnail&PortalId={1}&TabId={2}&ID={3}&width={4}&height={5}&mode={6}", this.ModulePath, this.PortalId, this.Settings_TabID, albumPhoto.ID, 200, 200, "W");
                    }
                    data.Add("ThumbnailUrl", imgUrl);
                    if (!string.IsNullOrEmpty(imgUrl))
                    {
                        data.Add("Thumbnail", String.Format("<img style=\"border-width:0px; \" class=\"img-responsive\"  src=\"{0}\" onerror=\"this.src='{0}'\"  /> ", imgUrl));
                    }
                    else
                    {
                        data.Add("Thumbnail", "");
                    }
                    jsonData.Add(index.ToString(), data);
                }
                //序列化数据为JSON
                JavaScriptSerializer js = new JavaScriptSerializer();
                Response.Clear();
                Response.Write(js.Serialize(jsonData));
                Response.End();
            }
        }
        #endregion

        #region 排序相册相片
        /// <summary>
        /// Expects a JSON array such as [{"Sort":3,"ID":17},{"Sort":4,"ID":18}]. Each entry sets
        /// Sort on one album-photo link row. The response is the sum of the counts that Update
        /// returns, or 0.
        /// </summary>
        public void PhotoListSort()
        {
            int result = 0;
            int albumId = WebHelper.GetIntParam(Request, "AlbumID", 0);
            if (albumId > 0)
            {
                string json = WebHelper.GetStringParam(Request, "json", "");
                if (!string.IsNullOrEmpty(json))
                {
                    JavaScriptSerializer ser = new JavaScriptSerializer();
                    try
                    {
                        // Text that is not a JSON array deserializes to something other than
                        // object[], so nothing is updated.
                        object[] result_sys = ser.DeserializeObject(json) as object[];
                        if (result_sys != null && result_sys.Length > 0)
                        {
                            foreach (object item in result_sys)
                            {
                                Dictionary<string, object> sortEntry = item as Dictionary<string, object>;
                                //解开2个值
                                if (sortEntry != null && sortEntry.Count == 2)
                                {
                                    // An entry with two keys but without both Sort and ID throws
                                    // KeyNotFoundException. The empty catch then skips the
                                    // remaining entries, and the updates already made stay.
                                    int sortValue, idValue;
                                    if (int.TryParse(Convert.ToString(sortEntry["Sort"]), out sortValue) && int.TryParse(Convert.ToString(sortEntry["ID"]), out idValue))
                                    {
                                        // Both values are formatted from parsed integers, for
                                        // example " Sort = 3 " and " ID = 17 ", so only digits and
                                        // a sign reach the statement text.
                                        string set = string.Format(" {0} = {1} ", "Sort", sortValue);
                                        string where = string.Format(" {0} = {1} ", "ID", idValue);
                                        result += Entity<NorteNor_PhotoAlbums_AlbumPhoto>.Update(set, where);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            Response.Clear();
            Response.Write(result);
            Response.End();
        }
        #endregion

        #region 删除图片记录

        public void DeletePhotoItem()
        {
            // The response is the result of Delete as text, or "0" when the IDs are not positive
            // or the row is missing.
            string result = "0";
            int albumId = WebHelper.GetIntParam(Request, "AlbumID", 0);
            if (albumId > 0)
            {
                int photoId = WebHelper.GetIntParam(Request, "PhotoID", 0);
                if (photoId > 0)
                {
                    // The PhotoID value is used as the key of an album-photo link row, so this
                    // removes the album link row.
                    NorteNor_PhotoAlbums_AlbumPhoto item = NorteNor_PhotoAlbums_AlbumPhoto.FindByKeyForEdit(photoId);
                    if (item != null && item.ID > 0)
                    {
                        result = item.Delete().ToString();
                    }
                }
            }
            Response.Clear();
            Response.Write(result);
            Response.End();
        }
        #endregion

        #region 撤换图片记录
        public void EditPhotoItem()
        {
            // The response is the result of Update as text, or "0" when nothing was found.
            string result = "0";
            int albumId = WebHelper.GetIntParam(Request, "AlbumID", 0);
            if (albumId > 0)
            {
                int photoId = WebHelper.GetIntParam(Request, "PhotoID", 0);
                if (photoId > 0)
                {
                    NorteNor_PhotoAlbums_AlbumPhoto item = NorteNor_PhotoAlbums_AlbumPhoto.FindByKeyForEdit(photoId);
                    if (item != null && item.ID > 0)
                    {
                        // An empty Title reverts to the photo's own name. Description is always
                        // overwritten, and it becomes empty when the request omits it.
                        item.Title = WebHelper.GetStringParam(Request, "Title", "");
                        if (string.IsNullOrEmpty(item.Title))
                        {
                            item.Title = item.PhotoItem.Name;
                        }
                        item.Description = WebHelper.GetStringParam(Request, "Description", "");
                        result = item.Update().ToString();
                    }
                }
            }
            Response.Clear();
            Response.Write(result);
            Response.End();
        }
        #endregion

        #region 拼凑栏目条件查询
        /// <summary>
        /// Changes and returns the same QueryParam. An empty category string leaves it as it was.
        /// The category IDs are turned into album IDs for an IN filter. When no albums match, an ID
        /// = 0 condition is added, so only an album with ID 0 could match.
        /// </summary>
        public QueryParam CreateQueryByCategories(QueryParam qp, string ChooseCategories)
        {
            if (!string.IsNullOrEmpty(ChooseCategories))
            {
                string AlbumIDs = NorteNor_PhotoAlbums_Category_Relationships.FindAlbumIDsByCategoryIDs(ChooseCategories);
                if (!string.IsNullOrEmpty(AlbumIDs))
                {
                    qp.Where.Add(new SearchParam("ID", AlbumIDs, SearchType.In));
                }
                else
                {
                    qp.Where.Add(new SearchParam("ID", 0, SearchType.Equal));
                }
            }

            return qp;
        }
        #endregion


        #endregion

    }
}
