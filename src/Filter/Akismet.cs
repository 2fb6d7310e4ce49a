/*
 * Client of the Akismet comment spam service, speaking its public REST protocol (version 1.1): each
 * call is a form-encoded POST to "1.1/verify-key", "1.1/comment-check", "1.1/submit-spam" or
 * "1.1/submit-ham" under the service address, carrying api_key, blog and the fields of an
 * AkismetComment. The service address is the appSetting "AkismetServer".
 * verify-key answers "valid" or "invalid"; comment-check answers "true" (spam) or "false"; the submit
 * calls answer a thank-you line. Any other answer, such as "invalid" for a refused key, raises an
 * AkismetException carrying the service's X-akismet-debug-help text, as do HTTP errors; a service
 * that cannot be reached raises the WebException. It uses no HttpContext: it may run off a request.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace NorteNor.Modules.PhotoAlbums.Filter
{
    /// <summary>
    /// Akismet服务客户端
    /// </summary>
    public class Akismet
    {
        /// <summary>
        /// Name of the appSetting holding the service address, e.g. http://127.0.0.1:8095/
        /// </summary>
        public const string ServerSettingName = "AkismetServer";

        /// <summary>
        /// Protocol version path under the service address
        /// </summary>
        public const string ApiVersion = "1.1";

        /// <summary>
        /// Answer of submit-spam and submit-ham when the service took the report
        /// </summary>
        public const string SubmitSuccess = "Thanks for making the web a better place.";

        private readonly string _ApiKey;
        private readonly string _BlogUrl;
        private readonly string _UserAgent;
        private readonly Uri _ServiceUrl;

        /// <summary>
        /// Milliseconds a call may take before it fails
        /// </summary>
        private const int Timeout = 15000;

        #region 构造
        /// <summary>
        /// A client of the service the appSetting AkismetServer names (the address the "1.1/" paths go under)
        /// </summary>
        public Akismet(string apiKey, string blogUrl, string userAgent)
        {
            string serviceUrl = ConfiguredServiceUrl();
            _ApiKey = apiKey ?? string.Empty;
            _BlogUrl = blogUrl ?? string.Empty;
            _UserAgent = string.IsNullOrEmpty(userAgent) ? "NorteNor.Modules.PhotoAlbums" : userAgent;
            _ServiceUrl = new Uri(serviceUrl.EndsWith("/") ? serviceUrl : serviceUrl + "/", UriKind.Absolute);
        }

        private static string ConfiguredServiceUrl()
        {
            string url = ConfigurationManager.AppSettings[ServerSettingName];
            if (string.IsNullOrEmpty(url))
                throw new ConfigurationErrorsException(string.Format("The appSetting \"{0}\" (address of the Akismet service) is missing.", ServerSettingName));
            return url;
        }
        #endregion

        #region 属性
        public string ApiKey { get { return _ApiKey; } }
        public string BlogUrl { get { return _BlogUrl; } }
        public string UserAgent { get { return _UserAgent; } }
        #endregion

        #region 方法
        /// <summary>
        /// 验证Key: true when the service accepts the key for the blog URL
        /// </summary>
        public bool VerifyKey()
        {
            NameValueCollection form = new NameValueCollection();
            form["api_key"] = _ApiKey;
            form["key"] = _ApiKey;
            form["blog"] = _BlogUrl;
            AkismetResponse answer = Post("verify-key", form);
            if (answer.Body == "valid")
                return true;
            if (answer.Body == "invalid")
                return false;
            throw new AkismetException("verify-key", answer);
        }

        /// <summary>
        /// 检测评论: true when the service judges the comment spam
        /// </summary>
        public bool CommentCheck(AkismetComment comment)
        {
            AkismetResponse answer = Post("comment-check", CommentForm(comment));
            if (answer.Body == "true")
                return true;
            if (answer.Body == "false")
                return false;
            throw new AkismetException("comment-check", answer);
        }

        /// <summary>
        /// 提交垃圾评论: reports a comment the service missed
        /// </summary>
        public void SubmitSpam(AkismetComment comment)
        {
            Submit("submit-spam", comment);
        }

        /// <summary>
        /// 提交正常评论: reports a comment the service wrongly judged spam
        /// </summary>
        public void SubmitHam(AkismetComment comment)
        {
            Submit("submit-ham", comment);
        }
        #endregion

        #region 内部函数
        private void Submit(string method, AkismetComment comment)
        {
            AkismetResponse answer = Post(method, CommentForm(comment));
            if (answer.Body != SubmitSuccess)
                throw new AkismetException(method, answer);
        }

        /// <summary>
        /// The protocol's fields of a comment; blog falls back to the client's blog URL, and the
        /// fields the comment leaves null go as empty values.
        /// </summary>
        private NameValueCollection CommentForm(AkismetComment comment)
        {
            if (comment == null)
                throw new ArgumentNullException("comment");
            NameValueCollection form = new NameValueCollection();
            form["api_key"] = _ApiKey;
            form["blog"] = string.IsNullOrEmpty(comment.Blog) ? _BlogUrl : comment.Blog;
            form["user_ip"] = comment.UserIp ?? string.Empty;
            form["user_agent"] = comment.UserAgent ?? string.Empty;
            form["referrer"] = comment.Referrer ?? string.Empty;
            form["permalink"] = comment.Permalink ?? string.Empty;
            form["comment_type"] = comment.CommentType ?? string.Empty;
            form["comment_author"] = comment.CommentAuthor ?? string.Empty;
            form["comment_author_email"] = comment.CommentAuthorEmail ?? string.Empty;
            form["comment_author_url"] = comment.CommentAuthorUrl ?? string.Empty;
            form["comment_content"] = comment.CommentContent ?? string.Empty;
            form["blog_charset"] = "UTF-8";
            return form;
        }

        private AkismetResponse Post(string method, NameValueCollection form)
        {
            StringBuilder body = new StringBuilder();
            foreach (string key in form.AllKeys)
            {
                if (body.Length > 0)
                    body.Append('&');
                body.Append(HttpUtility.UrlEncode(key, Encoding.UTF8)).Append('=').Append(HttpUtility.UrlEncode(form[key] ?? string.Empty, Encoding.UTF8));
            }
            byte[] data = Encoding.ASCII.GetBytes(body.ToString());

            Uri url = new Uri(_ServiceUrl, ApiVersion + "/" + method);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
            request.UserAgent = _UserAgent;
            request.Timeout = Timeout;
            request.ReadWriteTimeout = Timeout;
            request.ContentLength = data.Length;
            // a service on this machine is never reached through a proxy
            if (url.IsLoopback)
                request.Proxy = null;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }

            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return Read(response);
                }
            }
            catch (WebException exc)
            {
                HttpWebResponse response = exc.Response as HttpWebResponse;
                if (response == null)
                    throw;
                using (response)
                {
                    throw new AkismetException(method, Read(response), exc);
                }
            }
        }

        private static AkismetResponse Read(HttpWebResponse response)
        {
            string text;
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }
            return new AkismetResponse((int)response.StatusCode, text.Trim(), response.Headers["X-akismet-debug-help"]);
        }
        #endregion
    }

    /// <summary>
    /// One answer of the service: HTTP status, body and debug help header
    /// </summary>
    public class AkismetResponse
    {
        public AkismetResponse(int statusCode, string body, string debugHelp)
        {
            StatusCode = statusCode;
            Body = body ?? string.Empty;
            DebugHelp = debugHelp ?? string.Empty;
        }

        public int StatusCode { get; private set; }
        public string Body { get; private set; }
        public string DebugHelp { get; private set; }
    }

    /// <summary>
    /// An answer of the service that is not one the protocol gives for success
    /// </summary>
    public class AkismetException : Exception
    {
        public AkismetException(string method, AkismetResponse response)
            : this(method, response, null)
        {
        }

        public AkismetException(string method, AkismetResponse response, Exception inner)
            : base(string.Format("Akismet {0} answered \"{1}\" (HTTP {2}){3}", method, response.Body, response.StatusCode,
                string.IsNullOrEmpty(response.DebugHelp) ? "" : ": " + response.DebugHelp), inner)
        {
        }
    }
}
