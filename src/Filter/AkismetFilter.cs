/*
 * Checks visitor comments against the Akismet service and reports comments back to it as spam or
 * ham. Settings load lazily from the DotNetNuke module settings of ModuleID. The service client is
 * built from two of those settings and kept in a static map keyed by module, so every filter
 * instance for a module reuses it. Check and Report create the client on first use through
 * Initialize, then convert the comment with GetAkismetComment.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.UI;
using DotNetNuke.Common;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Users;
using DotNetNuke.Entities.Portals;

namespace NorteNor.Modules.PhotoAlbums.Filter
{
    /// <summary>
    /// akismet过滤器
    /// </summary>
    public class AkismetFilter : ICustomFilter
    {
        #region 字段
        private static readonly object syncRoot = new object();
        /// <summary>
        /// Static, so clients outlive a single filter instance and are shared by everything using
        /// the same module ID.
        /// </summary>
        private static Dictionary<int, Akismet> blogsApi = new Dictionary<int, Akismet>();
        int _ModuleID = 0;
        Hashtable _Settings = new Hashtable();
        #endregion

        #region 属性
        public int ModuleID
        {
            get { return _ModuleID; }
            set { _ModuleID = value; }
        }
        #endregion

        #region 构造
        public AkismetFilter()
        {
            // Runs while ModuleID is still 0. The Settings getter queries again whenever the
            // cached table is null or empty.
            InitSettings();
        }
        #endregion

        #region 内部属性
        private Akismet Api
        {
            get
            {
                Akismet api  = null;
                // Leaves api null when the module has no client yet, which tells callers to run
                // Initialize.
                lock (syncRoot)
                {
                    blogsApi.TryGetValue(ModuleID, out api);
                }
                return api;
            }
            set
            {
                lock (syncRoot)
                {
                    blogsApi[ModuleID] = value;
                }
            }
        }

        public Hashtable Settings
        {
            get
            {
                // An empty table counts as not loaded, so settings are fetched again on each
                // access until the module has at least one.
                if (_Settings == null || !(_Settings.Count > 0))
                {
                    DotNetNuke.Entities.Modules.ModuleController objModuleController = new DotNetNuke.Entities.Modules.ModuleController();
                    _Settings = objModuleController.GetModuleSettings(this.ModuleID);
                }
                return _Settings;
            }
            set
            {
                _Settings = value;
            }
        }

        public string GetSettingValue(string Key)
        {
            // Missing keys and values whose string form is empty both give the empty string.
            if (this.Settings[Key] == null || string.IsNullOrEmpty(Convert.ToString(this.Settings[Key])))
            {
                return string.Empty;
            }
            else
            {
                return Convert.ToString(this.Settings[Key]);

            }
        }
        #endregion

        #region ICustomFilter 成员
        /// <summary>
        /// 是否转交下一个过滤器
        /// </summary>
        public bool FallThrough { get; private set; }

        /// <summary>
        /// 检测垃圾评论
        /// </summary>
        /// <param name="comment"></param>
        /// <returns>true垃圾评论,false非垃圾评论</returns>
        public bool Check(NorteNor_PhotoAlbums_Comments comment)
        {
            if (Api == null || Api.ApiKey != GetSettingValue("PhotoAlbums_FilterServices_ApiKey_" + GetSettingValue("PhotoAlbums_FilterServices")) || Api.BlogUrl != GetSettingValue("PhotoAlbums_FilterServices_SiteURL_" + GetSettingValue("PhotoAlbums_FilterServices")))
                Initialize();
            if (this.Settings == null)
                InitSettings();

            AkismetComment akismetComment = GetAkismetComment(comment);

            bool return_value = Api.CommentCheck(akismetComment);
            // A spam verdict stops the chain, while a clean comment sets FallThrough so the next
            // filter receives it.
            this.FallThrough = !return_value;
            return return_value;
        }

        public bool Initialize()
        {
            if (this.Settings == null)
                InitSettings();

            // The chosen filter name selects which pair of keys to read. For a name N, the site
            // URL is read from PhotoAlbums_FilterServices_SiteURL_N and the key from
            // PhotoAlbums_FilterServices_ApiKey_N. With no name, both keys end in the underscore.
            string FilterName = (this.Settings["PhotoAlbums_FilterServices"] == null || string.IsNullOrEmpty(this.Settings["PhotoAlbums_FilterServices"].ToString())) ? "": Convert.ToString(this.Settings["PhotoAlbums_FilterServices"]);

            string blog = GetSettingValue(string.Format("PhotoAlbums_FilterServices_SiteURL_{0}", FilterName));
            string Key = GetSettingValue(string.Format("PhotoAlbums_FilterServices_ApiKey_{0}", FilterName)); ;

            // The client is stored for the module before its key is verified, so it stays cached
            // whatever VerifyKey returns.
            Api = new Akismet(Key, blog, "NorteNor.NET 01.00.01");
            return Api.VerifyKey();
        }

        public void Report(NorteNor_PhotoAlbums_Comments comment)
        {
            if (this.Api == null && !Initialize())
                return;


            if (this.Settings == null)
                InitSettings();

            AkismetComment akismetComment = GetAkismetComment(comment);


            // Status 1 is Approved in EnumCommentStatus and goes back as ham. Every other status,
            // including Pending and Recycle, is submitted as spam.
            if (comment.Status == (int)EnumCommentStatus.Approved)
            {
                Api.SubmitHam(akismetComment);
            }
            else
            {
                Api.SubmitSpam(akismetComment);
            }
        }
        #endregion

        #region 内部函数
        private AkismetComment GetAkismetComment(NorteNor_PhotoAlbums_Comments comment)
        {
            string FilterName = (this.Settings["PhotoAlbums_FilterServices"] == null || string.IsNullOrEmpty(this.Settings["PhotoAlbums_FilterServices"].ToString())) ? "" : Convert.ToString(this.Settings["PhotoAlbums_FilterServices"]);

            string blog = GetSettingValue(string.Format("PhotoAlbums_FilterServices_SiteURL_{0}", FilterName));

            AkismetComment akismetComment = new AkismetComment()
            {
                //网站URL
                Blog = blog,
                //评论者IP
                UserIp = comment.UserIP,
                //评论内容
                CommentContent = comment.ContentText,
                //评论类型
                CommentType = "comment",
                //评论者姓名
                CommentAuthor = comment.UserName,
                //评论者Email
                CommentAuthorEmail = comment.Email,
            };

            // CommentAuthorUrl stays null when the visitor gave no web site. Permalink, Referrer
            // and UserAgent are never set here.
            if(!string.IsNullOrEmpty(comment.WebSite))
            akismetComment.CommentAuthorUrl = comment.WebSite;

            return akismetComment;
        }

        /// <summary>
        /// 初始化配置项
        /// </summary>
        private void InitSettings()
        {
            // Reads Settings only to trigger its lazy load.
            Hashtable ht = Settings;
        }
        #endregion

    }
}
