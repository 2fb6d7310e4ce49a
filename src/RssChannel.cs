/*
 * Channel holds the title, link and description of one feed channel, plus an ItemCollection of
 * entries that is created with the channel and exposed read-only. ChannelCollection is a typed
 * list of channels built on CollectionBase. Each setter calls ToString on the value, so assigning
 * null throws NullReferenceException.
 */
using System;
using System.Collections.Generic;


namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Rss频道对象
    /// </summary>
    [Serializable]
    public class Channel
    {
        /// <summary>
        /// The title has a fixed default and the link starts empty, but the description stays null
        /// until it is set.
        /// </summary>
        private string _title = "NorteNor.PhotoAlbums";
        private string _link = "";
        private string _description;
        private ItemCollection items = new ItemCollection();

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
        public ItemCollection Items
        {
            get
            {
                return items;
            }
        }
    }

    /// <summary>
    /// Rss频道集合对象
    /// </summary>
    public class ChannelCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// The getter casts the stored object back to Channel.
        /// </summary>
        public Channel this[int index]
        {
            get { return ((Channel)List[index]); }
            set { List[index] = value; }
        }

        /// <summary>
        /// Returns the index at which the channel was stored.
        /// </summary>
        public int Add(Channel item)
        {
            return List.Add(item);
        }
    }
}
