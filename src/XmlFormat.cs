/*
 * Maps entity classes to and from XML by reflection. Reading selects nodes with the XPath held in
 * an XmlEntityAttributes on the entity type, then copies each child element's text into the public
 * property of the same name. Writing turns lists of entities into nested List, Item and property
 * elements and pastes them into the placeholders of a template file. Every read method queries one
 * shared document, which comes from the path constructor, LoadXML(string) or the XmlDoc setter.
 * XmlUrl serves twice: the path constructor loads it as data, and the ToXml overloads read it as
 * the output template. Split and startRowIndex page a list already held in memory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Xml;
using System.Globalization;
using System.IO;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Provides helper methods for XML Serialize.
    /// </summary>
    public class XmlFormat
    {
        #region 字段
        private Type _ThisType;
        /// <summary>
        /// Used as the data file by the path constructor and as the template file by every ToXml
        /// overload.
        /// </summary>
        private string _XmlUrl = string.Empty;
        /// <summary>
        /// Starts as an empty document, so queries on an instance that was never loaded find
        /// nothing instead of failing; the XmlDoc setter can replace it, even with null, which the
        /// read methods check for.
        /// </summary>
        private System.Xml.XmlDocument _xmlDoc = new System.Xml.XmlDocument();
        #endregion

        #region Constructors
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="__XmlUrl"></param>
        public XmlFormat(string __XmlUrl)
        {
            // Must be set before LoadXML, because the private overload reads the path from this
            // field.
            _XmlUrl = __XmlUrl;
            LoadXML();

        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="__xmlDoc"></param>
        public XmlFormat(System.Xml.XmlDocument __xmlDoc)
        {
            // The caller's document is kept by reference, so later changes to it show up in
            // queries.
            _xmlDoc = __xmlDoc;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public XmlFormat()
        {

        }
        #endregion

        #region Properties
        /// <summary>
        /// XML文件的路径
        /// </summary>
        public string XmlUrl
        {
            // Setting the path does not load it; it only changes which file the ToXml overloads
            // read.
            set { _XmlUrl = value; }
            get { return _XmlUrl; }
        }
        /// <summary>
        /// 制定对象类型
        /// </summary>
        public Type ThisType
        {
            get { return _ThisType; }
            set { _ThisType = value; }
        }
        /// <summary>
        /// XML对象
        /// </summary>
        public XmlDocument XmlDoc
        {
            set { _xmlDoc = value; }
            get { return _xmlDoc; }
        }

        #endregion

        #region LoadXML
        /// <summary>
        /// 读取XML文件对象
        /// </summary>
        private void LoadXML()
        {
            try
            {
                // An empty path or a missing file is skipped quietly, and any load error below is
                // swallowed, so the caller gets no exception either way.
                if (!String.IsNullOrEmpty(_XmlUrl) && File.Exists(_XmlUrl))
                {
                    // With no resolver, external DTDs or entities referenced by the file are not
                    // fetched while loading.
                    _xmlDoc.XmlResolver = null;
                    _xmlDoc.Load(_XmlUrl);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 读取XML文件对象
        /// </summary>
        /// <param name="__XmlDocument"></param>
        public void LoadXML(string __XmlDocument)
        {
            try
            {
                // Takes XML text, not a path; null or empty text keeps the current document, and
                // parse errors are swallowed.
                if (!String.IsNullOrEmpty(__XmlDocument))
                {
                    _xmlDoc.XmlResolver = null;
                    _xmlDoc.LoadXml(__XmlDocument);
                }
            }
            catch
            {

            }
        }
        #endregion

        #region Linq方法封装

        /// <summary>
        /// 更据XmlDocument Xml文件和事体类对象获取节点集合
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public XmlNodeList ToNodeList(System.Type t)
        {
            if (_xmlDoc != null)
            {
                // The type must carry XmlEntityAttributes; its xPath is evaluated from the
                // document root, and each matched node stands for one entity.
                XmlEntityAttributes attribute = XmlEntityAttributes.GetCustomAttribute(t);
                return _xmlDoc.SelectNodes(attribute.xPath);
            }
            return null; 
        }

        /// <summary>
        /// 更据XmlDocument Xml文件和事体类对象获取对象集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public List<T> ToList<T>() where T : new()
        {
            List<T> list = new List<T>();
            if (_xmlDoc != null)
            {
                XmlNodeList nodeList = ToNodeList(typeof(T));
                if (nodeList != null && nodeList.Count > 0)
                {
                    Type t = typeof(T);
                    // Every public property is tried, matched by name to a child element of the
                    // node.
                    PropertyInfo[] properties = t.GetProperties();
                    foreach (XmlNode node in nodeList)
                    {
                        T model = new T();
                        bool isok = false;
                        foreach (PropertyInfo propertyInfo in properties)
                        {
                            string name = propertyInfo.Name;
                            // node[name] is the first child element with exactly that name; a
                            // missing element or blank text leaves the property at its default,
                            // and the text is trimmed before conversion.
                            if (node[name] != null && !String.IsNullOrEmpty(node[name].InnerText.Trim()))
                            {
                                // Conversion goes through Convert.ChangeType in SetPropertyValue,
                                // so text that cannot convert to the property type throws out of
                                // ToList. The result is assigned back to model.
                                model = SetPropertyValue(model, name, node[name].InnerText.Trim());
                                isok = true;
                            }
                        }
                        // A node with no filled property is dropped, so ToList can return fewer
                        // items than ToCount reports: 3 matching nodes, one with only blank
                        // children, give 2 entities.
                        if (isok)
                            list.Add(model);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 更据XmlDocument Xml文件和事体类对象获取对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T ToItem<T>() where T : new()
        {
            List<T> list = ToList<T>();
            if (list != null && list.Count > 0)
            {
                // Only the first mapped node is used; with none, a freshly built T comes back, so
                // callers cannot tell an empty result from an all-default entity.
                return list[0];
            }
            return new T();
        }

        /// <summary>
        /// 返回XmlDocument .Xml文件的记录总数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public int ToCount<T>()
        {
            if (_xmlDoc != null)
            {
                // Counts every node the xPath matches, including nodes that ToList would drop for
                // having no filled property.
                XmlNodeList nodeList = ToNodeList(typeof(T));
                if (nodeList != null)
                {
                    return nodeList.Count;
                }
            }
            return 0;
        }

        /// <summary>
        /// 返回List对象的分页的List
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <returns></returns>
        public List<T> Split<T>(List<T> list, int PageIndex, int PageSize)
        {
            int RecordCount = list.Count;
            // Worked example: 25 records, page size 10, page 3 give start 20 and end 29, capped
            // below to 24, so 5 items. Asking for page 5 is pulled back to page 3 and returns the
            // same 5.
            int startIndex = startRowIndex(PageIndex, PageSize, RecordCount);
            int endIndex = startIndex + PageSize - 1;
            // The last page is usually short, so the end is capped at the last index. An empty
            // list gives start 0 and end -1, so an empty page.
            endIndex = endIndex < RecordCount ? endIndex : list.Count - 1;
            List<T> newlist = new List<T>();
            for (int i = startIndex; i <= endIndex; i++)
            {
                newlist.Add(list[i]);
            }
            return newlist;
        }

        /// <summary>
        /// 返回查询记录起始行数
        /// </summary>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="RecordCount"></param>
        /// <returns></returns>
        public int startRowIndex(int PageIndex, int PageSize, int RecordCount)
        {
            // Page 1, or a list that fits in one page, always starts at row 0, whatever page was
            // asked for.
            if (PageIndex == 1 || RecordCount <= PageSize)
                return 0;
            else
            {
                // Ceiling division: 25 records at 10 per page give 2 full pages plus 1 partial
                // one, so 3 pages.
                int PageCount = RecordCount / PageSize + ((RecordCount % PageSize > 0) ? 1 : 0);
                // A page past the end falls back to the last page instead of returning nothing.
                if (PageIndex > PageCount)
                    PageIndex = PageCount;

                return (PageIndex - 1) * PageSize;
            }
        }

        /// <summary>
        ///  返回xml格式的字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public string ToXml<T>(List<T> list)
        {
            StringBuilder sb = new StringBuilder();
            // XmlUrl must name a readable template file; StreamReader throws for a null or empty
            // path or a missing file.
            using (StreamReader reader = new StreamReader(XmlUrl))
            { 
               // The template is a composite format string whose {0} receives the generated list,
               // so any literal braces in it must be doubled or string.Format throws.
               string format=reader.ReadToEnd();
               // A null or empty list fills {0} with an empty string.
               if (list != null && list.Count > 0)
               {
                   Type t = typeof(T);
                   PropertyInfo[] properties = t.GetProperties();
                   // Element names come from the type name, so GallerySettingsEntity yields a
                   // GallerySettingsEntityList holding GallerySettingsEntityItem elements, each
                   // with one child per public property.
                   sb.AppendFormat("  <{0}List>", t.Name).AppendLine();
                   foreach (T item in list)
                   {
                       sb.AppendFormat("    <{0}Item>", t.Name).AppendLine();
                       foreach (PropertyInfo propertyInfo in properties)
                       {
                           object val = propertyInfo.GetValue(item, null);
                           // Values are written with their default string form, so dates follow
                           // the current culture here, unlike in the three-list overload. A null
                           // value becomes an empty CDATA section.
                           sb.AppendFormat("      <{0}><![CDATA[{1}]]></{0}>", propertyInfo.Name, val).AppendLine();
                       }
                       sb.AppendFormat("    </{0}Item>", t.Name).AppendLine();
                   }
                   sb.AppendFormat("  </{0}List>", t.Name).AppendLine();
               }
               reader.Close();
               
               return string.Format(format, sb.ToString());
            }
        }
        /// <summary>
        /// 返回xml格式的字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public string ToXml<T>(List<T> list, List<GallerySettingsEntity> Settings)
        {
            // Works like the one-list overload, with the settings list added.
            StringBuilder sb = new StringBuilder();
            StringBuilder sbSettings = new StringBuilder();
            using (StreamReader reader = new StreamReader(XmlUrl))
            {
                string format = reader.ReadToEnd();
                if (list != null && list.Count > 0)
                {
                    Type t = typeof(T);
                    PropertyInfo[] properties = t.GetProperties();
                    sb.AppendFormat("  <{0}List>", t.Name).AppendLine();
                    foreach (T item in list)
                    {
                        sb.AppendFormat("    <{0}Item>", t.Name).AppendLine();
                        foreach (PropertyInfo propertyInfo in properties)
                        {
                            object val = propertyInfo.GetValue(item, null);
                            sb.AppendFormat("      <{0}><![CDATA[{1}]]></{0}>", propertyInfo.Name, val).AppendLine();
                        }
                        sb.AppendFormat("    </{0}Item>", t.Name).AppendLine();
                    }
                    sb.AppendFormat("  </{0}List>", t.Name).AppendLine();
                }
                // The settings block is built only when settings exist; otherwise {1} gets an
                // empty string.
                if (Settings != null && Settings.Count>0)
                {
                    Type SettingsType = typeof(GallerySettingsEntity);
                    PropertyInfo[] SettingsProperties = SettingsType.GetProperties();
                    sbSettings.AppendFormat("  <{0}List>", SettingsType.Name).AppendLine();
                    foreach (GallerySettingsEntity item in Settings)
                    {
                        sbSettings.AppendFormat("    <{0}Item>", SettingsType.Name).AppendLine();
                        foreach (PropertyInfo propertyInfo in SettingsProperties)
                        {
                            object val = propertyInfo.GetValue(item, null);
                            sbSettings.AppendFormat("      <{0}><![CDATA[{1}]]></{0}>", propertyInfo.Name, val).AppendLine();
                        }
                        sbSettings.AppendFormat("    </{0}Item>", SettingsType.Name).AppendLine();
                    }
                    sbSettings.AppendFormat("  </{0}List>", SettingsType.Name).AppendLine();
                }
                reader.Close();

                // Template order matters: {0} gets the entity list and {1} the settings.
                return string.Format(format, sb.ToString(), sbSettings.ToString());
            }
        }
        /// <summary>
        /// 返回xml格式的字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public string ToXml<T>(List<T> list, List<GallerySettingsEntity> Settings, List<AlbumGroupEntity> Groups)
        {
            // Adds the group list as {2}. Unlike the other overloads, it passes every value
            // through FormatValueToString, so dates use one fixed form.
            StringBuilder sb = new StringBuilder();
            StringBuilder sbSettings = new StringBuilder();
            StringBuilder sbGroups = new StringBuilder();
            using (StreamReader reader = new StreamReader(XmlUrl))
            {
                string format = reader.ReadToEnd();
                if (list != null && list.Count > 0)
                {
                    Type t = typeof(T);
                    PropertyInfo[] properties = t.GetProperties();
                    sb.AppendFormat("  <{0}List>", t.Name).AppendLine();
                    foreach (T item in list)
                    {
                        sb.AppendFormat("    <{0}Item>", t.Name).AppendLine();
                        foreach (PropertyInfo propertyInfo in properties)
                        {
                            object val = propertyInfo.GetValue(item, null);
                            sb.AppendFormat("      <{0}><![CDATA[{1}]]></{0}>", propertyInfo.Name, FormatValueToString(val, propertyInfo.PropertyType)).AppendLine();
                        }
                        sb.AppendFormat("    </{0}Item>", t.Name).AppendLine();
                    }
                    sb.AppendFormat("  </{0}List>", t.Name).AppendLine();
                }
                if (Settings != null && Settings.Count > 0)
                {
                    Type SettingsType = typeof(GallerySettingsEntity);
                    PropertyInfo[] SettingsProperties = SettingsType.GetProperties();
                    sbSettings.AppendFormat("  <{0}List>", SettingsType.Name).AppendLine();
                    foreach (GallerySettingsEntity item in Settings)
                    {
                        sbSettings.AppendFormat("    <{0}Item>", SettingsType.Name).AppendLine();
                        foreach (PropertyInfo propertyInfo in SettingsProperties)
                        {
                            object val = propertyInfo.GetValue(item, null);
                            sbSettings.AppendFormat("      <{0}><![CDATA[{1}]]></{0}>", propertyInfo.Name, FormatValueToString(val, propertyInfo.PropertyType)).AppendLine();
                        }
                        sbSettings.AppendFormat("    </{0}Item>", SettingsType.Name).AppendLine();
                    }
                    sbSettings.AppendFormat("  </{0}List>", SettingsType.Name).AppendLine();
                }
                if (Groups != null && Groups.Count > 0)
                {
                    Type GroupsType = typeof(AlbumGroupEntity);
                    PropertyInfo[] GroupsProperties = GroupsType.GetProperties();
                    sbGroups.AppendFormat("  <{0}List>", GroupsType.Name).AppendLine();
                    foreach (AlbumGroupEntity item in Groups)
                    {
                        sbGroups.AppendFormat("    <{0}Item>", GroupsType.Name).AppendLine();
                        foreach (PropertyInfo propertyInfo in GroupsProperties)
                        {
                            object val = propertyInfo.GetValue(item, null);
                            sbGroups.AppendFormat("      <{0}><![CDATA[{1}]]></{0}>", propertyInfo.Name, FormatValueToString(val, propertyInfo.PropertyType)).AppendLine();
                        }
                        sbGroups.AppendFormat("    </{0}Item>", GroupsType.Name).AppendLine();
                    }
                    sbGroups.AppendFormat("  </{0}List>", GroupsType.Name).AppendLine();
                }
                reader.Close();

                // The template needs placeholders {0}, {1} and {2}, filled with the entities,
                // settings and groups in that order.
                return string.Format(format, sb.ToString(), sbSettings.ToString(), sbGroups.ToString());
            }
        }
        /// <summary>
        /// 转换一下格式string格式
        /// </summary>
        /// <param name="_value"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static string FormatValueToString(object _value, Type t)
        {
            // Null becomes an empty string.
            string _Val = string.Empty;
            if (_value != null)
            {
                // The check is on the declared property type, so a nullable DateTime property
                // takes the Convert.ToString path instead.
                if (t == typeof(DateTime))
                {
                    // Invariant culture with a fixed pattern, date then a literal T then 24-hour
                    // time, keeps the output the same on any server culture.
                    _Val = Convert.ToDateTime(_value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                }
                else
                {
                    // Convert.ToString formats numbers and other values with the current culture.
                    _Val = Convert.ToString(_value);
                }
            }
            return _Val;
        }
        /// <summary>
        /// 设置对象的属性值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <param name="PropertyName"></param>
        /// <param name="PropertyValue"></param>
        public T SetPropertyValue<T>(T t, string PropertyName, object PropertyValue)
        {
            // A null target is returned unchanged.
            if (t != null)
            {
                Type Type = typeof(T);
                // The name must match a public property exactly; an unknown name leaves the object
                // untouched.
                List<PropertyInfo> ProInfoList = Common.Split(Type.GetProperties(), 0, 999);
                if (ProInfoList.Exists(r => r.Name == PropertyName))
                {
                    PropertyInfo ProInfo = ProInfoList.Find(r => r.Name == PropertyName);
                    if (ProInfo != null && ProInfo.Name == PropertyName)
                    {
                        // Convert.ChangeType converts the value to the property type (a nullable
                        // property to its underlying type) using the current culture and throws on
                        // text it cannot convert, such as abc for an int property.
                        Type.GetProperty(PropertyName).SetValue(t, Convert.ChangeType(PropertyValue, Nullable.GetUnderlyingType(ProInfo.PropertyType) ?? ProInfo.PropertyType), null);
                    }
                }
            }
            // Returned so callers can assign the result back, as ToList does.
            return t;
        }
        #endregion
    }
}
