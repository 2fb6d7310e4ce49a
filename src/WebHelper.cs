using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Helpers for web controls
    /// </summary>
    public static class WebHelper
    {
        /// <summary>
        /// Reads a parameter of the request: the query string first, then the posted form, whose keys
        /// are control UniqueIDs such as "dnn$ctr1$txtTitle"
        /// </summary>
        private static string GetParam(HttpRequest request, string key)
        {
            string value = request.QueryString[key];
            return value != null ? value : request.Form[key];
        }

        /// <summary>
        /// Whole number parameter of the request; missing or not a number gives the default
        /// </summary>
        public static int GetIntParam(HttpRequest request, string key, int defaultValue)
        {
            int value;
            string text = GetParam(request, key);
            return text != null && int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Text parameter of the request; missing or empty gives the default
        /// </summary>
        public static string GetStringParam(HttpRequest request, string key, string defaultValue)
        {
            string text = GetParam(request, key);
            return string.IsNullOrEmpty(text) ? defaultValue : text;
        }

        /// <summary>
        /// Date parameter of the request. Links carry yyyy-MM-dd and the dashboard reads MM-dd-yyyy, so
        /// both are tried before a general parse; missing or unreadable gives the default
        /// </summary>
        public static DateTime GetDateTimeParam(HttpRequest request, string key, DateTime defaultValue)
        {
            DateTime value;
            string text = GetParam(request, key);
            if (string.IsNullOrEmpty(text))
                return defaultValue;
            text = text.Trim();
            if (DateTime.TryParseExact(text, new string[] { "yyyy-MM-dd", "MM-dd-yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out value)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
                return value;
            return defaultValue;
        }

        /// <summary>
        /// Splits a comma separated text into trimmed items; empty entries are dropped, so "" and null give an empty list
        /// </summary>
        public static List<string> GetList(string text)
        {
            return (text ?? "").Split(',').Select(item => item.Trim()).Where(item => item != "").ToList();
        }

        /// <summary>
        /// The first length characters of the text, followed by the suffix when something was cut off
        /// </summary>
        public static string leftx(string text, int length, string suffix)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            if (text.Length <= length)
                return text;
            return text.Substring(0, Math.Max(length, 0)) + suffix;
        }

        /// <summary>
        /// The first length characters of the text
        /// </summary>
        public static string leftx(string text, int length)
        {
            return leftx(text, length, "");
        }

        /// <summary>
        /// Host of the current request with its port when not the default one, without scheme or path,
        /// as in "example.com:8080"; "" outside a request
        /// </summary>
        public static string GetHomeUrl()
        {
            HttpContext context = HttpContext.Current;
            if (context == null)
                return "";
            return context.Request.Url.Authority;
        }

        /// <summary>
        /// IP address of the client of the current request; "" outside a request
        /// </summary>
        public static string UserHost
        {
            get
            {
                HttpContext context = HttpContext.Current;
                return context == null ? "" : (context.Request.UserHostAddress ?? "");
            }
        }

        /// <summary>
        /// Host of the current request, as GetHomeUrl
        /// </summary>
        public static string GetScriptName
        {
            get
            {
                return GetHomeUrl();
            }
        }

        /// <summary>
        /// Path and query of the current request as the browser asked for it; "" outside a request
        /// </summary>
        public static string GetScriptUrl
        {
            get
            {
                HttpContext context = HttpContext.Current;
                return context == null ? "" : context.Request.RawUrl;
            }
        }

        /// <summary>
        /// Binds the members of an enum that carry a TextAttribute: the label as text, the number as value
        /// </summary>
        public static void BindList(ListControl list, Type enumType)
        {
            BindList(list, EnumHelper.GetEnumList(enumType), "Text", "Value");
        }

        /// <summary>
        /// Binds a data source (a list, DataView or DataTable) by the given text and value fields
        /// </summary>
        public static void BindList(ListControl list, object dataSource, string textField, string valueField)
        {
            list.DataSource = dataSource;
            list.DataTextField = textField;
            list.DataValueField = valueField;
            list.DataBind();
        }

        /// <summary>
        /// Binds a list of items by the given text and value properties
        /// </summary>
        public static void BindList<T>(ListControl list, IEnumerable<T> dataSource, string textField, string valueField)
        {
            BindList(list, (object)dataSource, textField, valueField);
        }

        /// <summary>
        /// Puts one item at the top of the list, such as "All Categories" after binding the categories
        /// </summary>
        public static void BindItem(ListControl list, string text, string value)
        {
            list.Items.Insert(0, new ListItem(text, value));
        }

        /// <summary>
        /// Selects the item of the list whose value is the given one; no such item leaves nothing selected
        /// </summary>
        public static void SelectedListByValue(ListControl list, object value)
        {
            list.ClearSelection();
            ListItem item = list.Items.FindByValue(value.ToString());
            if (item != null)
                item.Selected = true;
        }

        /// <summary>
        /// Selects the item of the list whose text is the given one; no such item leaves nothing selected
        /// </summary>
        public static void SelectedListByText(ListControl list, string text)
        {
            list.ClearSelection();
            ListItem item = list.Items.FindByText(text);
            if (item != null)
                item.Selected = true;
        }
    }
}
