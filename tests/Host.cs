/*
 * Gives the tests two ways into the same host and database. In process, Request builds an
 * HttpContext carrying a DNN user and portal settings for a module, so the entity classes can run.
 * Over HTTP, Get, Post and Submit all go through Send, which names the user in a signin cookie.
 * Post carries only the page's ASP.NET hidden state fields into the posted form. Submit rebuilds
 * every value the form shows and can send a file as multipart. Redirects are not followed; they
 * come back as a "Location: " string that tests compare or match.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace NorteNor.Modules.PhotoAlbums.Tests
{
    /// <summary>
    /// The tests' copy of the example host (tests/bin/host, served by tests/run.sh on port 8090): its web root,
    /// site and database, shared by the requests made here and those made over HTTP.
    /// </summary>
    internal static class Host
    {
        /// <summary>
        /// The "host" folder beside the test binaries, made absolute and ending in "/" so that
        /// paths can be appended directly.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "host")) + "/";
        public const string Url = "http://127.0.0.1:8090/";

        static Host()
        {
            // Points |DataDirectory| at the host's App_Data, so in-process connection strings
            // reach the served host's database. Also sets the application's physical and virtual
            // root to the host folder and "/".
            AppDomain.CurrentDomain.SetData("DataDirectory", Root + "App_Data");
            AppDomain.CurrentDomain.SetData(".appPath", Root);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
        }

        /// <summary>Starts a request for a module as the host page does, signed in as the user (0: anonymous).</summary>
        public static ModuleInfo Request(int moduleId, int userId)
        {
            ModuleInfo module = new ModuleController().GetModule(moduleId);
            int tabId = module.TabID;
            // A request for Default.aspx with the module's tabid in its query. Its output is
            // discarded.
            HttpContext.Current = new HttpContext(new HttpRequest("Default.aspx", "http://localhost/Default.aspx", "tabid=" + tabId), new HttpResponse(TextWriter.Null));
            // When no user has the ID, as with 0, an empty UserInfo stands for the anonymous
            // visitor.
            HttpContext.Current.Items["UserInfo"] = UserController.GetUserById(0, userId) ?? new UserInfo();
            // Portal settings for portal 0 at the module's tab, with the alias localhost.
            HttpContext.Current.Items["PortalSettings"] = new PortalSettings(tabId, new PortalAliasInfo { PortalID = 0, HTTPAlias = "localhost" });
            return module;
        }

        /// <summary>A published, public album of the gallery (module 1) by the administrator, as changed before it is stored.</summary>
        public static NorteNor_PhotoAlbums_Album Album(string title, Action<NorteNor_PhotoAlbums_Album> change = null)
        {
            // Sets the module 1, user 1 context that Insert runs under.
            Request(1, 1);
            NorteNor_PhotoAlbums_Album album = new NorteNor_PhotoAlbums_Album
            {
                ModuleId = 1, PortalId = 0, Title = title, Tags = "", Status = (int)EnumAlbumStatus.Published, ViewStatus = (int)EnumAlbumsDisplay.Public, CreateUser = 1,
                PublishTime = DateTime.Now.AddDays(-1), EndTime = DateTime.Now.AddYears(1), CreateTime = DateTime.Now
            };
            // Changes such as ModuleId = 2 are applied before Insert, so they are stored with the
            // row.
            if (change != null) change(album);
            album.Insert();
            return album;
        }

        /// <summary>A page of the served host, as the user of that name sees it ("" for anonymous); "Location: url" when it redirects.</summary>
        public static string Get(string pathAndQuery, string user)
        {
            return Send(pathAndQuery, user, null);
        }

        /// <summary>Posts the page back as its form would, with the fields given (a button's name and value among them).</summary>
        public static string Post(string pathAndQuery, string user, Dictionary<string, string> fields)
        {
            // The page is fetched first so that its current hidden state can be sent back.
            string page = Get(pathAndQuery, user);
            // Matches only hidden inputs whose names are double underscore plus capitals (such as
            // __VIEWSTATE), with the attributes in the order type, name, id, value. Other fields
            // come only from the caller.
            Dictionary<string, string> form = Regex.Matches(page, "<input type=\"hidden\" name=\"(__[A-Z]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => HttpUtility.HtmlDecode(m.Groups[2].Value));
            // The caller's fields are added last and override any hidden field of the same name.
            foreach (KeyValuePair<string, string> field in fields) form[field.Key] = field.Value;
            return Send(pathAndQuery, user, string.Join("&", form.Select(f => HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value))));
        }

        /// <summary>Posts the page's form with the values it shows (text, checked boxes, chosen options), changed by the fields given.</summary>
        public static string Submit(string pathAndQuery, string user, Dictionary<string, string> fields, string fileField = null, string fileName = null, byte[] file = null)
        {
            string page = Get(pathAndQuery, user);
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(page, "<input([^>]*)>"))
            {
                string attributes = input.Groups[1].Value;
                string name = Regex.Match(attributes, "name=\"([^\"]*)\"").Groups[1].Value;
                string type = Regex.Match(attributes, "type=\"([^\"]*)\"").Groups[1].Value;
                // Skips nameless inputs, buttons and file inputs, and check boxes or radio buttons
                // that are not checked, much as a browser leaves them out of a post.
                if (name == "" || type == "submit" || type == "file" || (type == "checkbox" || type == "radio") && !attributes.Contains("checked")) continue;
                form[name] = HttpUtility.HtmlDecode(Regex.Match(attributes, "value=\"([^\"]*)\"").Groups[1].Value);
            }
            foreach (Match select in Regex.Matches(page, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // The chosen option is the one written as selected="selected" before its value.
                // Without one, the first option's value is taken.
                Match chosen = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                form[select.Groups[1].Value] = HttpUtility.HtmlDecode(chosen.Success ? chosen.Groups[1].Value : Regex.Match(select.Groups[2].Value, "value=\"([^\"]*)\"").Groups[1].Value);
            }
            foreach (Match area in Regex.Matches(page, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                form[area.Groups[1].Value] = HttpUtility.HtmlDecode(area.Groups[2].Value.TrimStart('\r', '\n'));
            foreach (KeyValuePair<string, string> field in fields) form[field.Key] = field.Value;
            // With no file, the form goes as URL-encoded fields, exactly as in Post.
            if (file == null)
                return Send(pathAndQuery, user, string.Join("&", form.Select(f => HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value))));
            // A random boundary marks off the parts. Each form field becomes its own part, the
            // file part comes last, and a closing boundary ends the body.
            string boundary = "----form" + Guid.NewGuid().ToString("N");
            MemoryStream body = new MemoryStream();
            Action<string> write = text => { byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text); body.Write(bytes, 0, bytes.Length); };
            foreach (KeyValuePair<string, string> field in form)
                write(string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n", boundary, field.Key, field.Value));
            write(string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: application/octet-stream\r\n\r\n", boundary, fileField, fileName));
            body.Write(file, 0, file.Length);
            write("\r\n--" + boundary + "--\r\n");
            return Send(pathAndQuery, user, body.ToArray(), "multipart/form-data; boundary=" + boundary);
        }

        private static string Send(string pathAndQuery, string user, string form)
        {
            // A null form means a GET with no body.
            return Send(pathAndQuery, user, form == null ? null : System.Text.Encoding.UTF8.GetBytes(form), "application/x-www-form-urlencoded");
        }

        private static string Send(string pathAndQuery, string user, byte[] form, string contentType)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url + pathAndQuery);
            // Redirects are not followed, so a 3xx response can be reported as its Location.
            request.AllowAutoRedirect = false;
            // The signin cookie names the user, and "" means anonymous.
            request.Headers[HttpRequestHeader.Cookie] = "signin=" + user;
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = contentType;
                using (Stream stream = request.GetRequestStream()) stream.Write(form, 0, form.Length);
            }
            // For 4xx and 5xx statuses, GetResponse throws WebException, which tests can expect.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                // Any 3xx status returns "Location: " plus the target, not the body.
                if ((int)response.StatusCode / 100 == 3) return "Location: " + response.Headers["Location"];
                // Other bodies are read as UTF-8 text.
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8)) return reader.ReadToEnd();
            }
        }
    }
}
