/*
 * Describes one menu tab: a token that identifies it, the parent token it sits under, a title, a
 * source, an optional icon and extra URL parameters. Every constructor with arguments appends
 * "Token=" plus the token to the URL items, so links built from UrlItems carry the tab's token.
 * The property setters do not keep that entry in step.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml.Serialization;
using DotNetNuke.Common;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// xml配置文件类型
    /// </summary>
    [XmlEntityAttributes("NorteNor_PhotoAlbums//Tabs//TabItem")]
    public class MenuTabItem
    {
        /// <summary>
        /// Leaves the field defaults: UrlItems holds one empty string, Visible is true and
        /// IsAdministrator is false.
        /// </summary>
        public MenuTabItem()
        {

        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="__Token">数据放置键值，不能重复</param>
        /// <param name="__Parent">放置到一级键节点下</param>
        /// <param name="__Title">标题</param>
        /// <param name="__Src">绝对路径或网络地址或Ascx文件名</param>
        /// <param name="__UrlItems">URL参数</param>
        public MenuTabItem(string __Token, string __Parent,string __Title, string __Src, List<string> __UrlItems)
        {
           
            // _Token is stored before UrlItems is built because the appended entry reads it;
            // setting Token later does not update that entry.
            _Token = __Token;
            _Parent = __Parent;
            _Title = __Title;
            _Src = __Src;
            // The caller's list is copied, so it is not changed, and the token entry goes last.
            // E.g. items ["PageIndex=2"] with token "Tags" give ["PageIndex=2", "Token=Tags"]. A
            // null list throws.
            List<string> m_Items = new List<string>(__UrlItems.ToArray());
            m_Items.Add("Token=" + _Token);
            _UrlItems = m_Items.ToArray();

        }

        public MenuTabItem(string __Token, string __Parent, string __Title, string __Src)
        {
         
            _Token = __Token;
            _Parent = __Parent;
            _Title = __Title;
            _Src = __Src;
            // Without extra parameters, UrlItems holds only the token entry.
            _UrlItems= new string[] { "Token=" + _Token };
        }

        public MenuTabItem(string __Token, string __Parent, string __Title, string __Src, string __Icon)
        {
           
            _Token = __Token;
            _Parent = __Parent;
            _Title = __Title;
            _Src = __Src;
            _UrlItems = new string[] { "Token=" + _Token };
            // Same as the four-argument form, plus the icon path.
            _Icon = __Icon;
        }

        /// <summary>   /// 子元素的令牌路径   /// </summary>
        string _Token = String.Empty;
        /// <summary>   /// 跳转链接，目前没用   /// </summary>
        string _Link = String.Empty;
        /// <summary>   /// 跳转参数，目前没用   /// </summary>
        string _Parameter = String.Empty;
        /// <summary>   /// 标题   /// </summary>
        string _Title = String.Empty;
        /// <summary>   /// 链接路径   /// </summary>
        string _Src = String.Empty;
        /// <summary>
        /// 图标路径
        /// </summary>
        string _Icon = String.Empty;
        /// <summary>   /// 父元素令牌路径   /// </summary>
        string _Parent = String.Empty;

        /// <summary>
        /// The default is one empty string, not an empty array, so code looping over a default item
        /// sees one blank entry.
        /// </summary>
        string[] _UrlItems = new string[] { "" };
        /// <summary>   /// 是否默认显示   /// </summary>
        bool _Visible = true;

        /// <summary>   /// 是否管理员   /// </summary>
        bool _IsAdministrator = false;

        /// <summary>   /// 子元素的令牌路径   /// </summary>
        public string Token { get { return this._Token; } set { this._Token = value; } }

        /// <summary>   /// 跳转链接 如绝对地址   /// </summary>
        public string Link { get { return this._Link; } set { this._Link = value; } }
        /// <summary>   /// 跳转参数   /// </summary>
        public string Parameter { get { return this._Parameter; } set { this._Parameter = value; } }
        /// <summary>   /// 标题   /// </summary>
        public string Title { get { return this._Title; } set { this._Title = value; } }
        /// <summary>   /// 跳转到模块的Src地址   /// </summary>
        public string Src { get { return this._Src; } set { this._Src = value; } }
        /// <summary>
        /// 图标
        /// </summary>
        public string Icon { get { return this._Icon; } set { this._Icon = value; } }
        /// <summary>   /// 父元素令牌路径   /// </summary>
        public string Parent { get { return this._Parent; } set { this._Parent = value; } }
        /// <summary>   /// 额外URL参数   /// </summary>
        public string[] UrlItems { get { return this._UrlItems; } set { this._UrlItems = value; } }
        /// <summary>
        /// 是否默认显示
        /// </summary>
        public bool Visible { get { return this._Visible; } set { this._Visible = value; } }

        /// <summary>
        /// 是否管理员
        /// </summary>
        public bool IsAdministrator { get { return this._IsAdministrator; } set { this._IsAdministrator = value; } }




    }
}
