/*
 * Reads the TextAttribute labels of the enums of Enum.cs and Enums.cs. Lists hold the members that
 * carry a TextAttribute, in declaration order, one item per value: a member without a label (an
 * alias, or a value such as EnumAlbumStatus.AllArticle that is only a filter) is left out, and so is
 * a second labelled member with a value already listed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace NorteNor.Modules.PhotoAlbums
{
    public static class EnumHelper
    {
        /// <summary>
        /// Label of the member with the given value: the first one carrying a TextAttribute, else the
        /// name of the first member with that value; "" when no member has it
        /// </summary>
        public static string GetEnumTextVal(int value, Type enumType)
        {
            string name = "";
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (Convert.ToInt32(field.GetValue(null)) != value)
                    continue;
                TextAttribute text = GetTextAttribute(field);
                if (text != null)
                    return text.Text;
                if (name.Length == 0)
                    name = field.Name;
            }
            return name;
        }

        /// <summary>
        /// The labelled members of the enum as Text and Value items
        /// </summary>
        public static List<EnumEntity> GetEnumList(Type enumType)
        {
            List<EnumEntity> list = new List<EnumEntity>();
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                TextAttribute text = GetTextAttribute(field);
                int value = Convert.ToInt32(field.GetValue(null));
                if (text != null && !list.Exists(r => r.Value == value))
                    list.Add(new EnumEntity(text.Text, value));
            }
            return list;
        }

        /// <summary>
        /// The labelled members of the enum as a table with the columns "Text" and "Value"
        /// </summary>
        public static DataTable GetEnumTable(Type enumType)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Value", typeof(int));
            foreach (EnumEntity item in GetEnumList(enumType))
                table.Rows.Add(item.Text, item.Value);
            return table;
        }

        private static TextAttribute GetTextAttribute(FieldInfo field)
        {
            return (TextAttribute)Attribute.GetCustomAttribute(field, typeof(TextAttribute));
        }
    }

    /// <summary>
    /// One member of an enum: its label and its number
    /// </summary>
    public class EnumEntity
    {
        public string Text { get; set; }
        public int Value { get; set; }

        public EnumEntity(string text, int value)
        {
            this.Text = text;
            this.Value = value;
        }
    }

    /// <summary>
    /// A key with a value; lists of it are stored in Album.Options through ConvertTo.Serialize, so it
    /// keeps a constructor without parameters
    /// </summary>
    public class KeyValueEntity
    {
        public string Key { get; set; }
        public object Value { get; set; }

        public KeyValueEntity()
        {
        }

        public KeyValueEntity(string key, object value)
        {
            this.Key = key;
            this.Value = value;
        }
    }
}
