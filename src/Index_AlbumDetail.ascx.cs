/*
 * Renders one photo album's detail page and accepts comments posted to it. On the first request,
 * Page_Init fills a hashtable with the album, its photos, one page of approved top-level comments,
 * the previous and next albums and display flags, and renders it through skin templates into
 * liContent. Page_PreRender then sets the page title, meta tags and social-sharing meta tags, and
 * counts a view. A comment postback reaches SubmitButton_Click, which validates and saves the
 * comment, optionally runs a spam filter, refreshes the album's comment count, may send
 * notification mail, and re-renders the page. AlbumItem re-reads the album on every access, so
 * each step works on its own copy and saves it through Update.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DotNetNuke.Common;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Services.Localization;
using DotNetNuke.Framework;
using DotNetNuke.Security;
using System.Text;
using NorteNor.Modules.PhotoAlbums.Filter;



namespace NorteNor.Modules.PhotoAlbums
{
    public class View_Index_AlbumDetail : basePortalModule
    {
        #region 控件
        protected HiddenField hfReply_ID;
        protected HiddenField hfReply_UserName;
        protected Literal liContent;
        protected Button SubmitButton;
        #endregion

        #region 页面属性
        public int PageIndex
        {
            get
            {
                // The query parameter name carries the module id, so two modules on one page page
                // independently: with ModuleId 42 it reads "PageIndex42", and it falls back to 1
                // when the parameter is absent.
                return WebHelper.GetIntParam(HttpContext.Current.Request, string.Format("PageIndex{0}", ModuleId), 1);
            }
        }

        /// <summary>
        /// 文章列表每页显示条数
        /// </summary>
        public int AlbumPageSize
        {
            get
            {
                // Each setting property here uses the same rule: a missing or empty module setting
                // yields the hard-coded default, and any other value goes through Convert. Here
                // that means 10 items per page unless PhotoAlbums_AlbumPageSize is set.
                return (Settings["PhotoAlbums_AlbumPageSize"] != null && !string.IsNullOrEmpty(Settings["PhotoAlbums_AlbumPageSize"].ToString())) ?Convert.ToInt32(Settings["PhotoAlbums_AlbumPageSize"]) : 10;
            }
        }

        /// <summary>
        /// 评论每页显示条数
        /// </summary>
        public int NumberComments
        {
            get
            {
                // Serves both as the page size of the comment query and as the threshold for
                // showing a pager in BindDataItem.
                return (Settings["PhotoAlbums_NumberComments"] != null && !string.IsNullOrEmpty(Settings["PhotoAlbums_NumberComments"].ToString())) ? Convert.ToInt32(Settings["PhotoAlbums_NumberComments"]) : 15;
            }
        }
        /// <summary>
        /// 评论是否需要先登录
        /// </summary>
        public int LoginComment
        {
            get
            {
                // SubmitButton_Click demands a signed-in user only when this is exactly 1; any
                // other value lets anonymous visitors comment.
                return (Settings["PhotoAlbums_LoginComment"] != null && !string.IsNullOrEmpty(Settings["PhotoAlbums_LoginComment"].ToString())) ? Convert.ToInt32(Settings["PhotoAlbums_LoginComment"]) : 0;
            }
        }

        /// <summary>
        /// 评论姓名显示是否开启
        /// </summary>
        public int DisplayAuthor
        {
            get
            {
                return (Settings["PhotoAlbums_DisplayAuthor"] != null && !string.IsNullOrEmpty(Settings["PhotoAlbums_DisplayAuthor"].ToString())) ? Convert.ToInt32(Settings["PhotoAlbums_DisplayAuthor"]) : 1;
            }
        }

        /// <summary>
        /// 显示相册封面
        /// </summary>
        public bool DisplayAlbumCover
        {
            get
            {
                return (Settings["PhotoAlbums_DisplayAlbumCover"] != null && !string.IsNullOrEmpty(Settings["PhotoAlbums_DisplayAlbumCover"].ToString())) ? Convert.ToBoolean(Settings["PhotoAlbums_DisplayAlbumCover"]) : true;
            }
        }

        /// <summary>
        /// 文章评论是否开启 0为关闭 1为开启
        /// </summary>
        public int EnabledComment
        {
            get
            {
                // Only the value 1 lets SubmitButton_Click save a comment; the value is also
                // handed to the template.
                return (Settings["PhotoAlbums_EnabledComment"] != null && !string.IsNullOrEmpty(Settings["PhotoAlbums_EnabledComment"].ToString())) ? Convert.ToInt32(Settings["PhotoAlbums_EnabledComment"]) : 1;
            }
        }

        /// <summary>
        /// 评论通知开关设置 0为关闭 1为开启
        /// </summary>
        public int CommentNotification
        {
            get
            {
                return (Settings["PhotoAlbums_CommentNotification"] != null && !string.IsNullOrEmpty(Settings["PhotoAlbums_CommentNotification"].ToString())) ? Convert.ToInt32(Settings["PhotoAlbums_CommentNotification"]) : 0;
            }
        }

        /// <summary>
        /// 评论状态初始化方式 (EnumCommentStatus)  0评论后待审核(Pending)  1评论后直接发布(Approved)
        /// </summary>
        public int CommentInitialstate
        {
            get
            {
                // Copied straight into the new comment's Status. A configured spam filter replaces
                // it after the insert with Approved or Spam.
                return (Settings["PhotoAlbums_CommentInitialstate"] != null && !string.IsNullOrEmpty(Settings["PhotoAlbums_CommentInitialstate"].ToString())) ? Convert.ToInt32(Settings["PhotoAlbums_CommentInitialstate"]) : 0;
            }
        }

        /// <summary>
        /// 启用反垃圾服务  0为关闭 1为开启
        /// </summary>
        public int EnabledAnti_spamServices
        {
            get
            {
                return (Settings["PhotoAlbums_EnabledAnti_spamServices"] != null && !string.IsNullOrEmpty(Settings["PhotoAlbums_EnabledAnti_spamServices"].ToString())) ? Convert.ToInt32(Settings["PhotoAlbums_EnabledAnti_spamServices"]) : 0;
            }
        }

        /// <summary>
        /// 分享组件加载开关设置
        /// </summary>
        public bool DisplaySharingTool
        {
            get
            {
                // Reads the key PhotoAlbums_SharingToolEnable, which is not the property's own
                // name.
                return (Settings["PhotoAlbums_SharingToolEnable"] != null && !string.IsNullOrEmpty(Settings["PhotoAlbums_SharingToolEnable"].ToString())) ? Convert.ToBoolean(Settings["PhotoAlbums_SharingToolEnable"]) : true;
            }
        }

        public int PhotoAlbums_FilterServices
        {
            get
            {
                // Holds the id of a filter-service record. 0 means no filter is loaded, even when
                // anti-spam is switched on.
                return (Settings["PhotoAlbums_FilterServices"] != null && !string.IsNullOrEmpty(Settings["PhotoAlbums_FilterServices"].ToString())) ? Convert.ToInt32(Settings["PhotoAlbums_FilterServices"]) : 0;
            }
        }
        /// <summary>
        /// 根据 AlbumIDkey获取数据对象
        /// </summary>
        public NorteNor_PhotoAlbums_Album AlbumItem
        {
            get
            {
                // Calls FindByID on every read, so callers keep the result in a local instead of
                // reading the property repeatedly.
                return NorteNor_PhotoAlbums_Album.FindByID(AlbumID);
            }
        }
        #endregion
        #region 自动生成列表需要的方法

        #region 获取数据绑定内容
        /// <summary>
        /// 绑定页面内容
        /// </summary>
        public void BindDataItem(XmlDBEntity XmlDB)
        {
            // Builds the template model in ht. The keys are fixed strings that
            // Skin_AlbumDetail.html and the other templates read. A missing album, or one with ID
            // 0 or less, redirects to the current tab's default URL. An album the visitor may not
            // see renders the no-display message instead.
            Hashtable ht = new Hashtable();
            TemplateFormat xf = new TemplateFormat(this);
            NorteNor_PhotoAlbums_Album DataItem = AlbumItem;
            if (DataItem != null && DataItem.ID > 0)
            {
                if (VerificationDisplay(DataItem))
                {
                    ht.Add("DataItem", DataItem);
                    ht.Add("PhotoList", GetPhotosByAlbum(DataItem));

                    #region 装载评论列表
                    int RecordCount = 0;
                    // Passing ParentID 0 loads only top-level comments for the current PageIndex.
                    // RecordCount receives the total number of approved top-level comments, not
                    // only this page's.
                    ht.Add("CommentList", GetCommentsByAlbum(DataItem, 0, NumberComments, out RecordCount));
                    // A pager is built only when the comments overflow one page. With 15 per page,
                    // 20 comments produce a pager and 15 do not. The empty-string branch keeps the
                    // "Pager" key present either way.
                    if (RecordCount > NumberComments)
                    {
                        ht.Add("Pager", new Pager(PageIndex, NumberComments, ModuleId, RecordCount, false).CreateHtml());
                    }
                    else
                    {
                        ht.Add("Pager", "");
                    }
                    #endregion

                    #region 加载其它相关参数
                    ht.Add("LoginComment", LoginComment);
                    ht.Add("EnabledComment", EnabledComment);
                    ht.Add("DisplayAuthor", DisplayAuthor);
                    ht.Add("DisplaySharingTool", DisplaySharingTool);
                    #endregion

                    #region 上一篇ARTICLE 下一篇  ARTICLE
                    // Both lookups always return an object. When no neighbour exists,
                    // PreviousAndNext returns a new, empty album.
                    ht.Add("PreviousItem", PreviousAndNext(DataItem, "Previous"));
                    ht.Add("NextItem", PreviousAndNext(DataItem, "Next"));
                    #endregion


                    #region 评论表单
                    ht.Add("DisplayPhoto", true);
                    #endregion

                    #region 相关列表
                    // The relation list is loaded only while the skin setting EnableRelationList
                    // is on, which is its default.
                    if (xf.ViewSkinSettingT<bool>("EnableRelationList", true))
                    {
                        ht.Add("RelationList", GetRelationList(DataItem, xf));
                    }
                    #endregion

                    // The submit button is handed to the formatter before rendering, so the
                    // template can reference it.
                    xf.ViewButton = SubmitButton;
                    string strHtmlt = ViewTemplate(XmlDB, "Skin_AlbumDetail.html", ht, xf);
                    #region 相关文章处理
                    // The second pass replaces the [RelationDataList] token with
                    // Skin_RelationList.html, rendered from the same ht. It therefore needs the
                    // RelationList entry added above under the same setting.
                    if (xf.ViewSkinSettingT<bool>("EnableRelationList", true))
                    {
                        if (strHtmlt.IndexOf("[RelationDataList]", System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                        {
                            strHtmlt = Common.ReplaceNoCase(strHtmlt, "[RelationDataList]", ViewTemplate(XmlDB, "Skin_RelationList.html", ht, xf));
                        }
                    }
                    #endregion

                    #region 特效处理
                    // The [Effect] token is rendered from the skin-effect data source rather than
                    // the skin's own, with the same model.
                    if (strHtmlt.IndexOf("[Effect]", System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        strHtmlt = Common.ReplaceNoCase(strHtmlt, "[Effect]", ViewTemplate(Setting_SkinEffectDB, "Effect.html", ht, xf));
                    }
                    #endregion

                    liContent.Text = strHtmlt;
                }
                else
                {
                    liContent.Text = ViewNoDisplay();
                }
            }
            else
            {
                // Response.Redirect ends the request here, so nothing is written to liContent.
                Response.Redirect(Globals.NavigateURL());
            }
        }
        #endregion

        #region USER BIZ
        /// <summary>
        /// 根据相册获区其内的照片列表
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        private List<NorteNor_PhotoAlbums_Photo> GetPhotosByAlbum(NorteNor_PhotoAlbums_Album DataItem)
        {
            return NorteNor_PhotoAlbums_Photo.GetPhotosByAlbum(DataItem);
        }
        
        /// <summary>
        /// 根据文章获区其相关列表
        /// </summary>
        /// <param name="DataItem"></param>
        /// <returns></returns>
        public List<NorteNor_PhotoAlbums_Album> GetRelationList(NorteNor_PhotoAlbums_Album DataItem, TemplateFormat xf)
        {
            List<NorteNor_PhotoAlbums_Album> RelationList = new List<NorteNor_PhotoAlbums_Album>();
            if (!string.IsNullOrEmpty(DataItem.Tags))
            {
                // An album with tags gets the albums found by FindAllByLikeTags, capped at
                // RelationList_Number (default 4).
                RelationList = NorteNor_PhotoAlbums_Album.FindAllByLikeTags(DataItem, ModuleId, xf.ViewSkinSettingT<int>("RelationList_Number", 4));
            }

            //如果没有tags标签则随机读取
            if ((RelationList == null || RelationList.Count <= 0) && xf.ViewSkinSettingT<bool>("RandomRelationList",false))
            {
                // The random fallback is used only when the tag lookup gives nothing, or the album
                // has no tags, and the skin enables RandomRelationList, which defaults to off.
                // Otherwise the result can be an empty list.
                RelationList = NorteNor_PhotoAlbums_Album.FindAllByRandom(ModuleId, xf.ViewSkinSettingT<int>("RelationList_Number", 4));
            }
            return RelationList;
        }
        /// <summary>
        /// 根据文章获取评论列表
        /// </summary>
        /// <param name="DataItem"></param>
        /// <param name="ParentID"></param>
        /// <param name="PageSize"></param>
        /// <param name="RecordCount"></param>
        /// <returns></returns>
        private List<NorteNor_PhotoAlbums_Comments> GetCommentsByAlbum(NorteNor_PhotoAlbums_Album DataItem, int ParentID, int PageSize, out int RecordCount)
        {
            QueryParam qp = new QueryParam();
            // Sorts by LevelID ascending, then ID, with OrderType set to descending. Because a
            // top-level comment's LevelID is its own ID and a reply's LevelID is its parent's,
            // this sort keeps each thread together.
            qp.Orderfld = string.Format("{0} asc ,{1}", "LevelID", "ID");
            qp.OrderType = (int)EnumOrderType.Desc;
            qp.PageSize = PageSize;
            qp.PageIndex = PageIndex;
            // Only approved comments with the given ParentID on this album count toward both the
            // list and RecordCount.
            qp.Where.Add(new SearchParam("Status", (int)EnumCommentStatus.Approved, SearchType.Equal));
            qp.Where.Add(new SearchParam("ParentID", ParentID, SearchType.Equal));
            qp.Where.Add(new SearchParam("AlbumID", DataItem.ID, SearchType.Equal));

            return Entity<NorteNor_PhotoAlbums_Comments>.FindAll(qp, out RecordCount);
        }

        public List<NorteNor_PhotoAlbums_Comments> GetComments(int ParentID)
        {
            NorteNor_PhotoAlbums_Album DataItem = AlbumItem;
            int RecordCount = 0;
            // Requests every reply to one parent in a single page by using int.MaxValue as the
            // page size. PageIndex is still applied by GetCommentsByAlbum.
            return GetCommentsByAlbum(DataItem, ParentID, int.MaxValue,out RecordCount);
        }
        #endregion

        #region SEO辅助
        /// <summary>
        /// 动态设置页面SEO
        /// </summary>
        private void SetDataItem(NorteNor_PhotoAlbums_Album DataItem)
        {
            if (DataItem != null && DataItem.ID > 0)
            {
                #region 设置TITLE
                // The result is the album's name followed by the existing title. A title "Beach"
                // on page "Home" gives "Beach - Home". SearchTitle is used instead of Title unless
                // it is empty or the PhotoAlbums_SeoTitle setting is "0".
                Page.Title = string.Format("{0} - {1}", string.IsNullOrEmpty(DataItem.SearchTitle) || Convert.ToString(Settings["PhotoAlbums_SeoTitle"]) == "0" ? DataItem.Title : DataItem.SearchTitle, Page.Title);
                #endregion
                #region 设置META
                HtmlMeta metaDescription = Page.FindControl("MetaDescription") as HtmlMeta;
                if (metaDescription != null)
                {
                    // Uses the SEO description when set, otherwise a summary of up to 300
                    // characters. Keywords below fall back to Tags the same way.
                    metaDescription.Content = string.IsNullOrEmpty(DataItem.SearchDescription)?new TemplateFormat(this).ViewSummary(DataItem, 300):DataItem.SearchDescription;
                }
                HtmlMeta metaKeywords = Page.FindControl("MetaKeywords") as HtmlMeta;
                if (metaKeywords != null)
                {
                    metaKeywords.Content = string.IsNullOrEmpty(DataItem.SearchKeywords)?DataItem.Tags:DataItem.SearchKeywords;
                }
                #endregion

                #region 设置结构化数据
                Control CSS = Page.FindControl("CSS");
                if (CSS != null)
                {
                    // The "Structured" request item marks that the sharing tags were already added
                    // during this request, so a second copy of the module does not emit
                    // duplicates. The null check also keeps Items.Add from failing on an existing
                    // key.
                    if (HttpContext.Current.Items["Structured"] == null)
                    {
                        TemplateFormat xf = new TemplateFormat(this);
                        Literal liStructured = new Literal();
                        StringBuilder sbStructured = new StringBuilder();
                        sbStructured.AppendFormat("<meta property=\"og:title\" content=\"{0}\" />", HttpUtility.HtmlAttributeEncode(DataItem.Title.Trim())).AppendLine();
                        sbStructured.AppendFormat("<meta property=\"og:url\" content=\"{0}\" />", HttpUtility.HtmlAttributeEncode(xf.GoUrl(DataItem))).AppendLine();
                        sbStructured.AppendFormat("<meta property=\"og:image\" content=\"{0}\" />", HttpUtility.HtmlAttributeEncode(xf.ViewPicture(DataItem))).AppendLine();
                        sbStructured.AppendFormat("<meta property=\"og:type\" content=\"article\" />").AppendLine();
                        sbStructured.AppendFormat("<meta property=\"og:site_name\" content=\"{0}\" />", HttpUtility.HtmlAttributeEncode(PortalSettings.PortalName)).AppendLine();

                        // The view count is written as both ratingCount and og:reviewcount.
                        sbStructured.AppendFormat("<meta itemprop=\"ratingCount\" content=\"{0}\" />", DataItem.ViewCount).AppendLine();
                        sbStructured.AppendFormat("<meta property=\"og:reviewcount\" content=\"{0}\" />", DataItem.ViewCount).AppendLine();

                        sbStructured.AppendFormat("<meta property=\"og:description\" content=\"{0}\" />", HttpUtility.HtmlAttributeEncode(xf.ViewSummary(DataItem, 250,"").Trim())).AppendLine();

                        sbStructured.AppendFormat("<meta name=\"twitter:card\" content=\"{0}\" />", "summary").AppendLine();
                        sbStructured.AppendFormat("<meta name=\"twitter:title\" content=\"{0}\" />", HttpUtility.HtmlAttributeEncode(DataItem.Title.Trim())).AppendLine();
                        sbStructured.AppendFormat("<meta name=\"twitter:url\" content=\"{0}\" />", HttpUtility.HtmlAttributeEncode(xf.GoUrl(DataItem))).AppendLine();
                        sbStructured.AppendFormat("<meta name=\"twitter:description\" content=\"{0}\" />", HttpUtility.HtmlAttributeEncode(xf.ViewSummary(DataItem, 250, "").Trim())).AppendLine();
                        sbStructured.AppendFormat("<meta name=\"twitter:image\" content=\"{0}\" />", HttpUtility.HtmlAttributeEncode(xf.ViewPicture(DataItem))).AppendLine();

                        liStructured.Text = sbStructured.ToString();
                        HttpContext.Current.Items.Add("Structured", "true");
                        CSS.Controls.Add(liStructured);
                    }
                }
                #endregion
                // Runs only from the non-postback PreRender, so comment postbacks do not count as
                // views. It needs a fresh copy of the album from AlbumItem and saves it
                // immediately.
                DataItem.ViewCount = DataItem.ViewCount + 1;
                DataItem.Update();

            }
        }
        #endregion
        #region 邮件发送器
        private void SendNotificationMail(NorteNor_PhotoAlbums_Album ArticleItem, NorteNor_PhotoAlbums_Comments Comment)
        {
            XmlDBEntity XmlDB = Setting_SkinDB;
            // Sends nothing unless the skin data source has a name. Both mails share ht, so the
            // reply template and the author template see the same DataItem and Comment entries.
            if (XmlDB != null && !string.IsNullOrEmpty(XmlDB.Name))
            {
                UserInfo CreateUser = UserController.GetUser(PortalId, ArticleItem.CreateUser, true);
                EmailInfo Email = new EmailInfo();
                Email.Settings = Settings;
                TemplateFormat tf = new TemplateFormat(this);
                Hashtable ht = new Hashtable();
                ht.Add("DataItem",ArticleItem);
                ht.Add("Comment", Comment);
                #region 发信给评论完本评论人
                // Reply mail goes to the parent comment's author only for replies. It is skipped
                // when the album creator is the one commenting, comparing email addresses
                // case-insensitively.
                if (Comment.ParentID > 0 && CreateUser.Email.ToLower() != Comment.Email.ToLower())
                {
                    NorteNor_PhotoAlbums_Comments PaCommentsItem = NorteNor_PhotoAlbums_Comments.FindByKeyForEdit(Comment.ParentID);
                    ht.Add("ParentComment", PaCommentsItem);
                    Email.Content = ViewTemplate(XmlDB, "mail_commentreply.html", ht, tf);
                    Email.Subject = string.Format(Localization.GetString("Email_CommentReplyTitle.EmailText", Localization.GetResourceFile(this, "Message.ascx.resx")), "", ArticleItem.Title);
                    Email.MailFrom = Comment.Email;
                    Email.MailTo = PaCommentsItem.Email;
                    // Mail is never queued when sender and recipient are the same address,
                    // ignoring case, so people replying to themselves get no mail.
                    if (Email.MailFrom.ToLower() != Email.MailTo.ToLower())
                    {
                        MailScheduler.AssignMessage(Email);
                    }
                }
                #endregion
                #region 给文章作者发送邮件
                // A fresh EmailInfo is used so nothing from the reply mail carries over. The album
                // creator is mailed about every comment, including replies, unless the creator
                // wrote it.
                Email = new EmailInfo();
                Email.Settings = Settings;
                Email.Content = ViewTemplate(XmlDB, "mail_comment.html", ht, tf);
                Email.Subject = string.Format(Localization.GetString("Email_CommentTitle.EmailText", Localization.GetResourceFile(this, "Message.ascx.resx")), "", ArticleItem.Title);
                Email.MailFrom = Comment.Email;
                Email.MailTo = CreateUser.Email;
                if (Email.MailFrom.ToLower() != Email.MailTo.ToLower())
                {
                    MailScheduler.AssignMessage(Email);
                }
                #endregion
            }
        }
        #endregion

        #region 查看权限验证

        public bool VerificationDisplay(NorteNor_PhotoAlbums_Album AlbumItem)
        {
            // Administrators see every album. Other users see Public albums, and Only_you albums
            // only when signed in (UserId > 0) as their creator. Any other ViewStatus value is
            // hidden from them.
            bool Result = false;

            if (!IsAdministrator)
            {
                if (AlbumItem.ViewStatus == (int)EnumAlbumsDisplay.Public)
                {
                    Result = true;
                }
                else if (AlbumItem.ViewStatus == (int)EnumAlbumsDisplay.Only_you)
                {
                    if (UserId > 0 && AlbumItem.CreateUser == UserId)
                    {
                        Result = true;
                    }
                }
            }
            else
            {
                Result = true;
            }
            return Result;
        }
        #endregion

        #region 根据排序规则获区当前对象的上一篇和下一篇
        public NorteNor_PhotoAlbums_Album PreviousAndNext(NorteNor_PhotoAlbums_Album DataItem, string Direction)
        {
            QueryParam qp = new QueryParam();
            qp.Orderfld = "ID";
            qp.PageIndex = 1;
            qp.PageSize = 1;
            // Neighbours must be in this module, published, and inside their PublishTime–EndTime
            // window at the current time.
            qp.Where.Add(new SearchParam("ModuleId", ModuleId, SearchType.Equal));
            qp.Where.Add(new SearchParam("Status", (int)EnumAlbumStatus.Published, SearchType.Equal));
            qp.Where.Add(new SearchParam("PublishTime", DateTime.Now, SearchType.LtEqual));
            qp.Where.Add(new SearchParam("EndTime", DateTime.Now, SearchType.GtEqual));
            // Visibility mirrors VerificationDisplay. Anonymous visitors get only public albums,
            // signed-in non-admins get public albums or their own through the raw WhereSql clause,
            // and administrators get no visibility filter.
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
            // Returned unchanged when no neighbour matches, so callers get an empty album rather
            // than null.
            NorteNor_PhotoAlbums_Album ArticleItem = new NorteNor_PhotoAlbums_Album();
            // "Next" (any case) looks for the nearest lower ID and "Previous", or any other
            // string, the nearest higher one. For album 10 with albums 8 and 12 visible, Next
            // yields 8 and Previous yields 12, since each query takes the first row of one-row
            // pages.
            if (Direction.ToLower() == "next")
            {
                qp.OrderType = (int)EnumOrderType.Desc;
                qp.Where.Add(new SearchParam("ID", DataItem.ID, SearchType.Lt));
            }
            else
            {
                qp.OrderType = (int)EnumOrderType.Asc;
                qp.Where.Add(new SearchParam("ID", DataItem.ID, SearchType.Gt));
            }
            int RecordCount = 0;
            List<NorteNor_PhotoAlbums_Album> DataList = Entity<NorteNor_PhotoAlbums_Album>.FindAll(qp, out RecordCount);
            if (DataList != null && DataList.Count > 0)
            {
                ArticleItem = DataList[0];
            }
            return ArticleItem;
        }
        #endregion
        #endregion

        #region 页面事件
        protected void Page_Init(object sender, EventArgs e)
        {
            try
            {
                // Without a skin name and theme, the module renders nothing. The content is bound
                // only on the first request; on a comment postback, SubmitButton_Click re-renders
                // after saving. Styles and XML data are registered on every request, postbacks
                // included.
                if (!string.IsNullOrEmpty(Settings_SkinName))
                {
                    if (!string.IsNullOrEmpty(Settings_SkinThemeName))
                    {
                        XmlDBEntity Skin = Setting_SkinDB;
                        if (!IsPostBack)
                        {
                            BindDataItem(Skin);
                        }
                        #region 装载皮肤样式
                        //装载皮肤
                        string StyleKey = string.Format("{0}_{1}", Settings_SkinName, Settings_SkinThemeName);
                        // With skin "Default" and theme "Blue", the key is "Default_Blue" and the
                        // file is "{ModulePath}Skins/Default/Themes/Blue/Style.css". The effect
                        // stylesheet is built the same way under SkinEffects.
                        string StyleValue = string.Format("{0}Skins/{1}/Themes/{2}/Style.css", ModulePath, Settings_SkinName, Settings_SkinThemeName);
                        BindStyleFile(StyleKey, StyleValue);
                        //装载特效样式
                        string EffectStyleKey = string.Format("{0}_{1}", Settings_SkinEffectName, Settings_SkinEffectThemeName);
                        string EffectStyleValue = string.Format("{0}SkinEffects/{1}/Themes/{2}/Style.css", ModulePath, Settings_SkinEffectName, Settings_SkinEffectThemeName);
                        BindStyleFile(EffectStyleKey, EffectStyleValue);
                        #endregion
                        #region BIND XML
                        //装载皮肤XML数据 
                        BindXmlDBToPage(Skin, "Skin");
                        BindXmlDBToPage(Setting_SkinEffectDB, "SkinEffect");
                        #endregion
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
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    //SEO页面功能处理
                    NorteNor_PhotoAlbums_Album DataItem = AlbumItem;
                    SetDataItem(DataItem);
                }
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        #endregion

        #region 表单事件
        protected override void Render(HtmlTextWriter writer)
        {
            // ASP.NET allows RegisterForEventValidation only during Render. Registering the
            // button's UniqueID lets event validation accept the postback that raises
            // SubmitButton_Click.
            Page.ClientScript.RegisterForEventValidation(SubmitButton.UniqueID);
            base.Render(writer);
        }

        protected void SubmitButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Posted fields are named with the module id, so several modules on one page keep
                // separate forms. The hidden fields are read by their UniqueID.
                string Text = WebHelper.GetStringParam(Request, string.Format("CtlTextArea{0}",ModuleId), "");
                int RID = WebHelper.GetIntParam(Request, hfReply_ID.UniqueID, 0);
                string RName = WebHelper.GetStringParam(Request, hfReply_UserName.UniqueID, "");
                
                NorteNor_PhotoAlbums_Album DataItem = AlbumItem;
                //the rules the album page shows the comment form by: the album may be viewed, comments are on, and a login is had where one is asked for
                if (!string.IsNullOrEmpty(Text) && DataItem != null && DataItem.ID > 0 && VerificationDisplay(DataItem) && EnabledComment == 1 && (LoginComment != 1 || UserId > 0))
                {
                    // A reply stays a reply only if the text still contains "@" plus the
                    // replied-to name, for example "@Ann". Deleting the mention turns it into a
                    // top-level comment.
                    if (Text.IndexOf("@" + RName) < 0)
                    {
                        RID = 0;
                    }
                    NorteNor_PhotoAlbums_Comments Comment = new NorteNor_PhotoAlbums_Comments();
                    Comment.AlbumID = AlbumID;
                    Comment.ContentText = Text;
                    Comment.Title = DataItem.Title;
                    Comment.CreateTime = DateTime.Now;
                    Comment.ModuleId = ModuleId;
                    Comment.PortalId = PortalId;
                    Comment.UserIP = WebHelper.UserHost;
                    Comment.UserID = UserId;
                    #region 评论与回复分类
                    if (RID > 0)
                    {
                        NorteNor_PhotoAlbums_Comments PaCommentsItem = NorteNor_PhotoAlbums_Comments.FindByID(RID);
                        if (PaCommentsItem != null && PaCommentsItem.ID > 0)
                        {
                            // Replies are kept two levels deep. With top-level comment 5 and reply
                            // 9 (ParentID 5), replying to 9 sets RID to 5, so both replies hang
                            // under 5. An unknown RID leaves ParentID at its default.
                            if (PaCommentsItem.ParentID > 0)
                            {
                                RID = PaCommentsItem.ParentID;
                            }
                            else
                            {
                                RID = PaCommentsItem.ID;
                            }
                            Comment.ParentID = Comment.LevelID = RID;
                        }
                    }
                    #endregion
                    #region 绑定评论者个个人信息
                    // Signed-in users' email and display name come from their profile, while
                    // anonymous users' come from the posted form. The website field is always
                    // taken from the form.
                    if (UserId > 0)
                    {
                        UserInfo UserInfo = this.UserInfo;
                        Comment.Email = UserInfo.Email;
                        Comment.UserName = UserInfo.DisplayName;
                    }
                    else
                    {
                        Comment.Email = WebHelper.GetStringParam(Request, string.Format("CtlText{0}{1}", "Email", ModuleId), "");
                        Comment.UserName = WebHelper.GetStringParam(Request, string.Format("CtlText{0}{1}", "UserName", ModuleId), "");
                    }
                    Comment.WebSite = WebHelper.GetStringParam(Request, string.Format("CtlText{0}{1}", "WebSite", ModuleId), "");

                    #endregion
                    Comment.Status = CommentInitialstate;

                    if (Comment.Insert() > 0)
                    {

                        #region 垃圾评论过滤
                        // The filter runs after the insert, so the comment already has an ID when
                        // checked. It needs anti-spam on, a nonzero filter id and an existing
                        // filter record.
                        if (EnabledAnti_spamServices == 1)
                        {
                            if (PhotoAlbums_FilterServices > 0)
                            {
                                NorteNor_PhotoAlbums_FilterServices FilterItem = NorteNor_PhotoAlbums_FilterServices.FindByID(PhotoAlbums_FilterServices);
                                //如果启用第三方组件，则加载第三方组件
                                if (FilterItem != null && FilterItem.ID > 0)
                                {

                                    // The filter type is loaded by assembly and class name from
                                    // the record and must implement ICustomFilter. A failure here
                                    // is outside the inner try, so it goes to the outer catch and
                                    // skips the rest of this handler.
                                    ICustomFilter Filter = (ICustomFilter)Activator.CreateInstance(FilterItem.DllName, FilterItem.ClassName).Unwrap();
                                    Filter.ModuleID = ModuleId;
                                    FilterItem.CheckCount += 1;
                                    // CheckCount is raised before the check. If Check throws, only
                                    // ErrorCount is added and the comment keeps its initial
                                    // status, because Update is skipped. The finally block saves
                                    // the counters in every case.
                                    try
                                    {
                                        //假如有相关准则.就将此信息设为垃圾
                                        if (Filter.Check(Comment))
                                        {
                                            FilterItem.SpamCount += 1;
                                            Comment.Status = (int)EnumCommentStatus.Spam;
                                        }
                                        else
                                        {
                                            Comment.Status = (int)EnumCommentStatus.Approved;
                                        }
                                        //保存数据库
                                        Comment.Update();
                                    }
                                    catch (Exception)
                                    {
                                        FilterItem.ErrorCount += 1;
                                    }
                                    finally
                                    {
                                        FilterItem.Update();
                                    }
                                }
                            }
                        }
                        #endregion


                        // A top-level comment's LevelID can only be set to its own ID after Insert
                        // assigns that ID. This makes the LevelID sort group each thread under its
                        // first comment.
                        if (Comment.ParentID == 0)
                        {
                            Comment.LevelID = Comment.ID;
                            Comment.Update();
                        }
                        // The count is recomputed from the stored comments rather than
                        // incremented, so it stays correct whatever status the new comment ended
                        // with.
                        DataItem.CommentCount = NorteNor_PhotoAlbums_Comments.FindEffectiveCount(DataItem.ID);
                        DataItem.Update();

                        if (CommentNotification == 1)
                        {
                            SendNotificationMail(DataItem, Comment);
                        }
                    }
                }
                // The page is re-rendered even when the comment was rejected or empty, because
                // Page_Init skipped binding on this postback.
                BindDataItem(Setting_SkinDB);
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        #endregion
    }
}
