using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Conversions between stored text and typed values
    /// </summary>
    public static class ConvertTo
    {
        /// <summary>
        /// A setting's text as a value of the given type (the type of the caller's default value).
        /// Text that does not convert, such as "" for a number, gives the type's empty value: 0, false,
        /// or null for a class other than string
        /// </summary>
        public static object FormatValue(string value, Type type)
        {
            if (type == typeof(string))
                return value;
            try
            {
                if (type.IsEnum)
                    return Enum.Parse(type, value, true);
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
        }

        /// <summary>
        /// A column value as text: null gives "", a DateTime column yyyy-MM-ddTHH:mm:ss (the form of
        /// XmlFormat.FormatValueToString), other values Convert.ToString
        /// </summary>
        public static string FormatValueToString(object value, Type type)
        {
            if (value == null)
                return "";
            if (type == typeof(DateTime))
                return Convert.ToDateTime(value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            return Convert.ToString(value);
        }

        /// <summary>
        /// The descriptors (SkinDB.xml) of package folders, by folder name; a folder without one, or whose
        /// descriptor names no package, is left out
        /// </summary>
        public static List<XmlDBEntity> GetXmlDB(DirectoryInfo[] dirs)
        {
            List<XmlDBEntity> list = new List<XmlDBEntity>();
            foreach (DirectoryInfo dir in dirs.OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase))
            {
                string file = Path.Combine(dir.FullName, "SkinDB.xml");
                XmlDBEntity item = File.Exists(file) ? new XmlFormat(file).ToItem<XmlDBEntity>() : null;
                if (item != null && !string.IsNullOrEmpty(item.Name))
                    list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// The object as XML text without a declaration
        /// </summary>
        public static string Serialize<T>(T obj)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            using (StringWriter text = new StringWriter(CultureInfo.InvariantCulture))
            {
                using (XmlWriter writer = XmlWriter.Create(text, settings))
                {
                    new XmlSerializer(typeof(T)).Serialize(writer, obj);
                }
                return text.ToString();
            }
        }

        /// <summary>
        /// The object read back from the text of Serialize; text that is not such XML throws
        /// InvalidOperationException, which the callers catch to fall back to an empty list
        /// </summary>
        public static T Deserialize<T>(string xml)
        {
            using (StringReader text = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(text);
            }
        }
    }
}
