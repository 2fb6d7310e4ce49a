/*
 * Attribute that pairs a display text with an optional description, both settable by constructor
 * and replaceable later through the properties.
 */
using System;

namespace NorteNor.Modules.PhotoAlbums
{
    public class TextAttribute:Attribute
    {
        string _Text;
        string _Description;
        public string Text
        {
            set{
                _Text = value;
            }
            get
            {
                return _Text;
            }
        }

        public string Description
        {
            set
            {
                _Description = value;
            }
            get
            {
                return _Description;
            }
        }

        /// <summary>
        /// Description stays null with this constructor.
        /// </summary>
        public TextAttribute(string text)
        {
            this._Text = text;
        }

        public TextAttribute(string text,string description)
        {
            this._Text = text;
            this._Description = description;
        }
    }
}
