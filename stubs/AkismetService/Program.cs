/*
 * Stand-in for the Akismet comment spam service (not the real one): a small HTTP server on this
 * machine speaking the service's REST protocol, version 1.1, so the module's Akismet client has
 * something to talk to. Run: mono AkismetService.exe http://127.0.0.1:8095/ (the listen prefix).
 * Requests are form-encoded POSTs to 1.1/verify-key, 1.1/comment-check, 1.1/submit-spam and
 * 1.1/submit-ham; the key comes as the api_key field (verify-key also takes "key").
 *
 * - Key: valid when api_key is not empty and blog is given. Otherwise every method answers
 *   "invalid" with an X-akismet-debug-help header saying what is wrong.
 * - verify-key: "valid" or "invalid".
 * - comment-check: needs user_ip (else "Missing required field: user_ip." with the debug header);
 *   answers "true" (spam) or "false", decided from the comment it is sent, in this order:
 *   1. a verdict reported through submit-spam/submit-ham for the same blog and the same content
 *      (compared trimmed, whitespace collapsed, case ignored);
 *   2. else one reported for the same blog and the same author (comment_author and
 *      comment_author_email, case ignored);
 *   3. user_role "administrator" is never spam;
 *   4. spam when comment_author, comment_author_email, comment_author_url or comment_content
 *      contains a spam word, case ignored: viagra, cialis, casino, "payday loan", plus the
 *      comma-separated words of the environment variable AKISMET_SPAM_WORDS (so the service's own
 *      test author "viagra-test-123" is spam);
 *   5. spam when comment_content holds more than 3 links (http:// or https://; the environment
 *      variable AKISMET_MAX_LINKS changes 3);
 *   6. otherwise not spam.
 *   The header X-akismet-stand-in-reason says which rule decided.
 * - submit-spam / submit-ham: remember the verdict for the comment's content and author (rules 1
 *   and 2) and answer "Thanks for making the web a better place.". Verdicts live in memory only.
 * A GET of any other path answers a short text saying what this is (the start script waits on it).
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace AkismetService
{
    public static class Program
    {
        const string Thanks = "Thanks for making the web a better place.";

        static readonly object sync = new object();
        // remembered verdicts (true = spam), keyed by blog + content and by blog + author
        static readonly Dictionary<string, bool> byContent = new Dictionary<string, bool>();
        static readonly Dictionary<string, bool> byAuthor = new Dictionary<string, bool>();
        static readonly List<string> spamWords = new List<string> { "viagra", "cialis", "casino", "payday loan" };
        static int maxLinks = 3;
        static readonly Regex link = new Regex(@"https?://", RegexOptions.IgnoreCase);

        public static int Main(string[] args)
        {
            if (args.Length != 1 || !args[0].EndsWith("/"))
            {
                Console.Error.WriteLine("usage: mono AkismetService.exe http://127.0.0.1:8095/");
                return 2;
            }
            string words = Environment.GetEnvironmentVariable("AKISMET_SPAM_WORDS");
            if (!string.IsNullOrEmpty(words))
                spamWords.AddRange(words.Split(',').Select(w => w.Trim().ToLowerInvariant()).Where(w => w.Length > 0));
            int n;
            if (int.TryParse(Environment.GetEnvironmentVariable("AKISMET_MAX_LINKS"), out n) && n >= 0)
                maxLinks = n;

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            try
            {
                listener.Start();
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine("cannot listen on {0}: {1}", args[0], exc.Message);
                return 1;
            }
            Console.WriteLine("Akismet stand-in listening on {0} (spam words: {1}; more than {2} links is spam)",
                args[0], string.Join(", ", spamWords), maxLinks);
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
            return 0;
        }

        static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            try
            {
                string path = request.Url.AbsolutePath;
                string method = path.StartsWith("/1.1/") ? path.Substring(5).TrimEnd('/') : null;
                if (method != "verify-key" && method != "comment-check" && method != "submit-spam" && method != "submit-ham")
                {
                    if (request.HttpMethod == "GET" || request.HttpMethod == "HEAD")
                        Answer(response, 200, "Akismet stand-in: POST 1.1/verify-key, 1.1/comment-check, 1.1/submit-spam, 1.1/submit-ham", null);
                    else
                        Answer(response, 404, "Not found: " + path, null);
                    return;
                }
                if (request.HttpMethod != "POST")
                {
                    Answer(response, 405, "Use POST", null);
                    return;
                }

                NameValueCollection form = ReadForm(request);
                string result = Dispatch(method, form, response);
                Console.WriteLine("{0:s} {1} author=\"{2}\" -> {3}", DateTime.Now, method, form["comment_author"], result);
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine(exc);
                try { Answer(response, 500, "Internal error", null); } catch { }
            }
        }

        static string Dispatch(string method, NameValueCollection form, HttpListenerResponse response)
        {
            string key = Value(form, "api_key");
            if (key.Length == 0 && method == "verify-key")
                key = Value(form, "key");
            string blog = Value(form, "blog");
            if (key.Length == 0 || blog.Length == 0)
            {
                string help = key.Length == 0 ? "Empty \"api_key\" value" : "Empty \"blog\" value";
                Answer(response, 200, "invalid", help);
                return "invalid (" + help + ")";
            }

            switch (method)
            {
                case "verify-key":
                    Answer(response, 200, "valid", null);
                    return "valid";
                case "comment-check":
                    if (Value(form, "user_ip").Length == 0)
                    {
                        Answer(response, 200, "Missing required field: user_ip.", "Empty \"user_ip\" value");
                        return "missing user_ip";
                    }
                    string reason;
                    bool spam = IsSpam(form, out reason);
                    response.AddHeader("X-akismet-stand-in-reason", reason);
                    Answer(response, 200, spam ? "true" : "false", null);
                    return (spam ? "spam: " : "ham: ") + reason;
                default:
                    bool isSpam = method == "submit-spam";
                    lock (sync)
                    {
                        byContent[ContentKey(form)] = isSpam;
                        string author = AuthorKey(form);
                        if (author != null)
                            byAuthor[author] = isSpam;
                    }
                    Answer(response, 200, Thanks, null);
                    return isSpam ? "remembered as spam" : "remembered as ham";
            }
        }

        static bool IsSpam(NameValueCollection form, out string reason)
        {
            bool verdict;
            lock (sync)
            {
                if (byContent.TryGetValue(ContentKey(form), out verdict))
                {
                    reason = "content reported as " + (verdict ? "spam" : "ham");
                    return verdict;
                }
                string author = AuthorKey(form);
                if (author != null && byAuthor.TryGetValue(author, out verdict))
                {
                    reason = "author reported as " + (verdict ? "spam" : "ham");
                    return verdict;
                }
            }
            if (Value(form, "user_role").Equals("administrator", StringComparison.OrdinalIgnoreCase))
            {
                reason = "administrator";
                return false;
            }
            foreach (string field in new[] { "comment_author", "comment_author_email", "comment_author_url", "comment_content" })
            {
                string text = Value(form, field).ToLowerInvariant();
                string word = spamWords.FirstOrDefault(w => text.Contains(w));
                if (word != null)
                {
                    reason = string.Format("{0} contains \"{1}\"", field, word);
                    return true;
                }
            }
            int links = link.Matches(Value(form, "comment_content")).Count;
            if (links > maxLinks)
            {
                reason = string.Format("{0} links (more than {1})", links, maxLinks);
                return true;
            }
            reason = "no rule matched";
            return false;
        }

        static string Blog(NameValueCollection form)
        {
            return Value(form, "blog").ToLowerInvariant().TrimEnd('/');
        }

        static string ContentKey(NameValueCollection form)
        {
            string content = Regex.Replace(Value(form, "comment_content"), @"\s+", " ").ToLowerInvariant();
            return Blog(form) + "\n" + content;
        }

        static string AuthorKey(NameValueCollection form)
        {
            string name = Value(form, "comment_author").ToLowerInvariant();
            string email = Value(form, "comment_author_email").ToLowerInvariant();
            if (name.Length == 0 && email.Length == 0)
                return null;
            return Blog(form) + "\n" + name + "\n" + email;
        }

        static string Value(NameValueCollection form, string name)
        {
            return (form[name] ?? string.Empty).Trim();
        }

        static NameValueCollection ReadForm(HttpListenerRequest request)
        {
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            NameValueCollection form = HttpUtility.ParseQueryString(body, Encoding.UTF8);
            // fields in the query string count too, as long as the body does not give them
            foreach (string name in request.QueryString.AllKeys)
            {
                if (name != null && form[name] == null)
                    form[name] = request.QueryString[name];
            }
            return form;
        }

        static void Answer(HttpListenerResponse response, int status, string text, string debugHelp)
        {
            response.StatusCode = status;
            response.ContentType = "text/plain; charset=utf-8";
            if (debugHelp != null)
                response.AddHeader("X-akismet-debug-help", debugHelp);
            byte[] data = Encoding.UTF8.GetBytes(text);
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.OutputStream.Close();
        }
    }
}
