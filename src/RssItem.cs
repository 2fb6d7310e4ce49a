/*
 * Item holds one feed entry, and ItemCollection is a typed list of entries built on
 * CollectionBase. The pubDate setter does not store its input as given. It parses the text as a
 * date and keeps the date's default string form, so callers read back a reformatted value. The
 * other setters call ToString, so assigning null to them throws.
 */
using System;
using System.Collections.Generic;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Rss项目对象
    /// </summary>
    public class Item
    {
        private string _title;
        private string _link;
        private string _description;
        private string _pubDate;

        public string title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value.ToString();
            }
        }
        public string link
        {
            get
            {
                return _link;
            }
            set
            {
                _link = value.ToString();
            }
        }
        public string description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value.ToString();
            }
        }
        public string pubDate
        {
            get
            {
                return _pubDate;
            }
            set
            {
                // Input that cannot be parsed, such as "abc", silently becomes the current time.
                _pubDate = C_Date(value);
            }
        }

        private string C_Date(string input)
        {
            DateTime outtime;
            // Convert.ToDateTime parses with the current culture, so the same text can give
            // different dates under different cultures. A null input gives DateTime.MinValue
            // instead of an exception.
            try { outtime = Convert.ToDateTime(input); }
            catch { outtime = DateTime.Now; }
            // The result uses the current culture's default date and time format, not a fixed feed
            // format.
            return outtime.ToString();
        }
    }

    /// <summary>
    /// Rss项目集合对象
    /// </summary>
    public class ItemCollection : System.Collections.CollectionBase
    {
        public Item this[int index]
        {
            get { return ((Item)List[index]); }
            set { List[index] = value; }
        }

        /// <summary>
        /// Returns the index at which the entry was stored.
        /// </summary>
        public int Add(Item item)
        {
            return List.Add(item);
        }
    }
}
