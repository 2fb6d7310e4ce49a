/*
 * Attaches an XPath to an entity class; XmlFormat's read methods fetch it from the entity type and
 * select one node per entity. AllowMultiple is false, so a class carries at most one.
 */
using System;
using System.Reflection;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Xml事体类扩张类
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class XmlEntityAttributes : Attribute
    {
        private string _xPath = string.Empty;

        /// <summary>
        /// Xml文件根节点
        /// </summary>
        public string xPath
        {
            set { _xPath = value; }
            get { return _xPath; }
        }

        /// <summary>
        /// 用于构建XPath查询
        /// </summary>
        /// <param name="__xPath"></param>
        public XmlEntityAttributes(string __xPath)
        {
            _xPath = __xPath;
        }

        /// <summary>
        /// 返回指定成员上的 XmlEntityAttributes 特性。
        /// </summary>
        /// <param name="element">属性对象</param>
        /// <returns>找到的特性；没有时返回 null。</returns>
        public static XmlEntityAttributes GetCustomAttribute(MemberInfo element)
        {
            // Returns null when the class has no such attribute.
            return Attribute.GetCustomAttribute(element, typeof(XmlEntityAttributes)) as XmlEntityAttributes;
        }

    }
}
