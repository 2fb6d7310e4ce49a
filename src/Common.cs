using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Xml;
using DotNetNuke.Services.Localization;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Text, list and version helpers. Nothing here reads the HttpContext, so all of it may run on a
    /// background thread.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// Splits a comma separated text; empty entries are dropped, so "" and null give an empty list
        /// </summary>
        public static List<string> GetList(string text)
        {
            return WebHelper.GetList(text);
        }

        /// <summary>
        /// Splits a text on a separator of one or more characters, such as "|", ":", "[*]" or ";/".
        /// Empty entries are kept, so "Text:" gives "Text" and ""; null and "" give an empty list
        /// </summary>
        public static List<string> GetList(string text, string separator)
        {
            if (string.IsNullOrEmpty(text))
                return new List<string>();
            return new List<string>(text.Split(new string[] { separator }, StringSplitOptions.None));
        }

        /// <summary>
        /// Name of the culture of the current thread, such as "en-US"
        /// </summary>
        public static string GetCurrentCulture()
        {
            return CultureInfo.CurrentCulture.Name;
        }

        /// <summary>
        /// Slug of a title for a friendly URL: lower case letters and digits joined by "-", accents
        /// removed; a title without any letter or digit gives "default"
        /// </summary>
        public static string CreateFriendlySlugTitle(string title)
        {
            StringBuilder slug = new StringBuilder();
            foreach (char c in (title ?? "").Normalize(NormalizationForm.FormD).ToLowerInvariant())
            {
                if (char.IsLetterOrDigit(c))
                    slug.Append(c);
                else if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark && slug.Length > 0 && slug[slug.Length - 1] != '-')
                    slug.Append('-');
            }
            string result = slug.ToString().Trim('-').Normalize(NormalizationForm.FormC);
            return result.Length > 0 ? result : "default";
        }

        /// <summary>
        /// Page name of a title for Globals.FriendlyUrl: its slug followed by ".aspx"
        /// </summary>
        public static string CreateFriendlySlug(string title)
        {
            return CreateFriendlySlugTitle(title) + ".aspx";
        }

        /// <summary>
        /// Plain text of HTML: scripts, styles and tags removed, runs of white space made one space.
        /// Entities such as &amp;lt; stay encoded, so the result is still safe to write into a page
        /// </summary>
        public static string LostHTML(string html)
        {
            if (string.IsNullOrEmpty(html))
                return "";
            string text = Regex.Replace(html, @"<(script|style)\b.*?</\1\s*>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, @"<!--.*?-->|<[^>]*>", " ", RegexOptions.Singleline);
            return Regex.Replace(text.Replace("&nbsp;", " "), @"\s+", " ").Trim();
        }

        /// <summary>
        /// The object as XML text, as ConvertTo.Serialize
        /// </summary>
        public static string Serialize<T>(T obj)
        {
            return ConvertTo.Serialize<T>(obj);
        }

        /// <summary>
        /// One page of the items; a page index below 1 is the first page
        /// </summary>
        public static List<T> Split<T>(IEnumerable<T> list, int pageIndex, int pageSize)
        {
            long skip = (long)(Math.Max(pageIndex, 1) - 1) * Math.Max(pageSize, 0);
            return list.Skip(skip > int.MaxValue ? int.MaxValue : (int)skip).Take(Math.Max(pageSize, 0)).ToList();
        }

        /// <summary>
        /// Replaces every occurrence of a text, ignoring case; the replacement is taken literally
        /// </summary>
        public static string ReplaceNoCase(string text, string oldValue, string newValue)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(oldValue))
                return text;
            return Regex.Replace(text, Regex.Escape(oldValue), m => newValue ?? "", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// MD5 of the UTF-8 text in lower case hexadecimal: 32 characters, or its middle 16 when length
        /// is 16
        /// </summary>
        public static string md5(string text, int length)
        {
            StringBuilder hex = new StringBuilder();
            using (MD5 hash = MD5.Create())
            {
                foreach (byte b in hash.ComputeHash(Encoding.UTF8.GetBytes(text ?? "")))
                    hex.Append(b.ToString("x2"));
            }
            return length == 16 ? hex.ToString(8, 16) : hex.ToString();
        }

        /// <summary>
        /// Escapes &amp;, &lt;, &gt;, " and ' so that an XML text can sit inside a CDATA section or an
        /// element of another XML text
        /// </summary>
        public static string XmlEncode(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }

        /// <summary>
        /// Reverses XmlEncode
        /// </summary>
        public static string XmlDecode(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return text.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
        }

        /// <summary>
        /// Version of the DotNetNuke program as major * 100 + minor, such as "704" for 7.4, read from the
        /// version of the assembly that holds DotNetNuke.Common.Globals
        /// </summary>
        public static string ViewDNNVersion(Control control)
        {
            Version version = typeof(DotNetNuke.Common.Globals).Assembly.GetName().Version;
            return (version.Major * 100 + version.Minor).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Notice of a newer version of the module ("" when there is none), as LoadUpdateVersionBy2 finds it
        /// </summary>
        public static string LoadUpdateVersion(string moduleName, string version)
        {
            string link, updateVersion;
            return LoadUpdateVersionBy2(moduleName, version, out link, out updateVersion);
        }

        /// <summary>
        /// Notice of a newer version of the package, with its download link and number, from the update
        /// server that the appSetting UpdateServer names: an XML list of packages (name, version, link
        /// relative to the list). When it can't be reached, gives an answer that can't be read, or knows no
        /// newer version: "", an empty link, and the current version as the latest
        /// </summary>
        public static string LoadUpdateVersionBy2(string packageName, string version, out string link, out string updateVersion)
        {
            link = "";
            updateVersion = version;
            string server = ConfigurationManager.AppSettings["UpdateServer"];
            if (string.IsNullOrEmpty(server))
                return "";
            XmlDocument packages = new XmlDocument();
            try
            {
                WebRequest request = WebRequest.Create(server);
                request.Timeout = 3000;
                using (WebResponse response = request.GetResponse())
                    packages.Load(response.GetResponseStream());
                XmlElement package = packages.SelectNodes("/packages/package").Cast<XmlElement>().FirstOrDefault(p => p.GetAttribute("name") == packageName);
                if (package == null || new Version(package.GetAttribute("version")) <= new Version(version))
                    return "";
                link = new Uri(new Uri(server), package.GetAttribute("link")).ToString();
                updateVersion = package.GetAttribute("version");
            }
            catch (Exception)
            {
                return "";
            }
            return string.Format(Localization.GetString("update_version", UpdateResourceFile), updateVersion);
        }

        private const string UpdateResourceFile = "~/DesktopModules/NorteNor_PhotoAlbums/App_LocalResources/Index_Manager.aspx.resx";

        /// <summary>
        /// The prefix followed by the filler count times, such as "--" for a category two levels down
        /// </summary>
        public static string FillVacancy(string prefix, int count, string filler)
        {
            StringBuilder text = new StringBuilder(prefix);
            for (int i = 0; i < count; i++)
                text.Append(filler);
            return text.ToString();
        }

        /// <summary>
        /// A size in KB as text: "512 KB", "1.5 MB", "2.25 GB"
        /// </summary>
        public static string ConvertFileSize(int kb)
        {
            if (kb < 1024)
                return string.Format(CultureInfo.InvariantCulture, "{0} KB", kb);
            if (kb < 1024 * 1024)
                return string.Format(CultureInfo.InvariantCulture, "{0:0.##} MB", kb / 1024.0);
            return string.Format(CultureInfo.InvariantCulture, "{0:0.##} GB", kb / (1024.0 * 1024.0));
        }
    }
}
