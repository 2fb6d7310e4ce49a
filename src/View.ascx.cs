/*
 * Renders album output through the CNVelocity template engine and builds AddThis sharing markup
 * from module settings. VelocityHelper sets up an engine whose file loader is rooted at a theme
 * folder under the module path, gathers values in one shared context, and merges a named template
 * into a string (Display) or into a UTF-8 file on disk (CreateHtml, CreateJS). AddThisSharingTool
 * reads profile, tool choice and custom code from a settings Hashtable. ViewSharingTool picks one
 * toolbar layout, fills it with the album's URL and title attributes, and appends the AddThis
 * script tags.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DotNetNuke;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Common.Utilities;
using System.IO;
using DotNetNuke.Services.FileSystem;
using System.Text;
using System.Xml.Serialization;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Init must run before Display, CreateHtml or CreateJS, because only Init creates the engine;
    /// the parameterless constructor leaves it null.
    /// </summary>
    public class VelocityHelper
    {
        /// <summary>
        /// Stays null until Init runs; every template method dereferences it.
        /// </summary>
        private CNVelocity.App.VelocityEngine velocity = null;
        /// <summary>
        /// One context is shared by Display, CreateHtml and CreateJS. Values added with Put stay in
        /// it across merges.
        /// </summary>
        private CNVelocity.Context.IContext context = null;
        private basePortalModule bpm = new basePortalModule();
        /// <summary>
        /// The theme's SettingName and Name choose the template folder. The one-argument
        /// constructor keeps this default instance, so the folder is built from its values.
        /// </summary>
        private XmlDBEntity Theme = new XmlDBEntity();
        public VelocityHelper(basePortalModule _bpm)
        {
            bpm = _bpm;
            Init(_bpm);
        }
        /// <summary>
        /// Theme is assigned before Init because Init reads it to build the loader path.
        /// </summary>
        public VelocityHelper(basePortalModule _bpm, XmlDBEntity _Theme)
        {
            Theme = _Theme;
            bpm = _bpm;
            Init(_bpm);
        }

        public VelocityHelper()
        {
        }

        /// <summary>
        /// Builds the loader folder as ModulePath + SettingName + "s/" + Name + "/". For example,
        /// "/DesktopModules/PhotoAlbums/", "Theme" and "Default" give
        /// "/DesktopModules/PhotoAlbums/Themes/Default/", which Server.MapPath turns into a
        /// physical path. It needs a live HttpContext.
        /// </summary>
        public void Init(basePortalModule _bpm)
        {
            velocity = new CNVelocity.App.VelocityEngine();
            Commons.Collections.ExtendedProperties props = new Commons.Collections.ExtendedProperties();
            props.AddProperty("resource.loader", "file");
            props.AddProperty("file.resource.loader.path", System.Web.HttpContext.Current.Server.MapPath(string.Format("{0}{1}s/{2}/", _bpm.ModulePath, Theme.SettingName, Theme.Name)));
            props.AddProperty("input.encoding", "utf-8");
            props.AddProperty("output.encoding", "utf-8");
            // With file caching off, each GetTemplate reads the file again, so the check interval
            // set next has little effect.
            props.AddProperty("file.resource.loader.cache", false);
            props.AddProperty("file.resource.loader.modificationCheckInterval", 600L);
            velocity.Init(props);//需要导入一个属性参数

            //实例化Context
            context = new CNVelocity.VelocityContext();
        }

        /// <summary>
        /// Creates the context on first use, so values can be added before Init. A repeated key
        /// overwrites the earlier value.
        /// </summary>
        public void Put(string key, object value)
        {
            if (context == null)
                context = new CNVelocity.VelocityContext();
            context.Put(key, value);
        }

        /// <summary>
        /// 根据传入模版《文件名》，填充内容，返回模版输出；原视图方式；
        /// </summary>
        /// <returns></returns>
        public string Display(string templatFileName)
        {
            //这里是为不存在的模板建立模板文件。
            FileSystemUtils.CreateText(System.Web.HttpContext.Current.Server.MapPath(string.Format("{0}{1}s/{2}/{3}", bpm.ModulePath, Theme.SettingName, Theme.Name, templatFileName)));
            //载入指定模版
            CNVelocity.Template vt = velocity.GetTemplate(templatFileName);

            ////为模板页变量赋值  
            context.Put("Module", bpm);
            // These fixed keys are set on every Display call and overwrite any value put under the
            // same names. bpm must be a real module instance, because PortalSettings.HostSettings
            // is read from it.
            context.Put("ModuleConfiguration", bpm.ModuleConfiguration);
            context.Put("UserInfo", bpm.UserInfo);
            context.Put("Portal", bpm.PortalSettings);
            context.Put("Host", bpm.PortalSettings.HostSettings);
            System.IO.StringWriter writer = new System.IO.StringWriter();
            // Merging takes a lock on this helper, so two threads sharing one instance do not
            // interleave merges into the shared context.
            lock (this)
            {
                vt.Merge(context, writer);
            }
            //返回 模板输出结果
            return writer.ToString();
        }

        /// <summary>
        /// 生成静态Html文件。传入Html文件的地址，服务器安全路径。
        /// </summary>
        public void CreateHtml(string templatFileName, string htmlpath)
        {
            //载入指定模版
            CNVelocity.Template vt = velocity.GetTemplate(templatFileName);

            // Unlike Display, this merge adds no Module, UserInfo or Portal keys and takes no
            // lock. Templates see only what Put or an earlier Display placed in the context.
            System.IO.StringWriter writer = new System.IO.StringWriter();
            vt.Merge(context, writer);
            // The 'false' argument overwrites any existing file at the mapped path instead of
            // appending. The output is written as UTF-8 with a 200-character buffer.
            using (StreamWriter sw = new StreamWriter(System.Web.HttpContext.Current.Server.MapPath(htmlpath), false, System.Text.Encoding.UTF8, 200))
            {
                // StreamWriter.Write(object) writes the StringWriter's ToString(), which is the
                // merged text.
                sw.Write(writer);
                sw.Flush();
                sw.Close();
            }           
        }
        /// <summary>
        /// 生成静态JS文件。传入JS文件的地址，服务器安全路径。
        /// </summary>
        public void CreateJS(string templatFileName, string htmlpath)
        {
            //载入指定模版
            CNVelocity.Template vt = velocity.GetTemplate(templatFileName);

            // Same steps as CreateHtml. The result is written through an explicit ToString.
            System.IO.StringWriter writer = new System.IO.StringWriter();
            vt.Merge(context, writer);

            using (StreamWriter sw = new StreamWriter(System.Web.HttpContext.Current.Server.MapPath(htmlpath), false, System.Text.Encoding.UTF8, 200))
            {
                sw.Write(writer.ToString());
                sw.Flush();
                sw.Close();
            }
        }
    }

    /// <summary>
    /// All values come from the Hashtable given to the constructor. Each property falls back to a
    /// default when its key is missing or its value is empty.
    /// </summary>
    public class AddThisSharingTool
    {
        /// <summary>
        /// 相册模块设置表
        /// </summary>
        private Hashtable _PhotoAlbums_Settings = new System.Collections.Hashtable();

        public AddThisSharingTool(Hashtable __PhotoAlbums_Settings)
        {
            _PhotoAlbums_Settings = __PhotoAlbums_Settings;
        }

        #region 所需的字段

        public Hashtable PhotoAlbums_Settings
        {
            get { return _PhotoAlbums_Settings; }
            set { _PhotoAlbums_Settings = value; }
        }

        /// <summary>
        /// 使用AddThis分享工具时的用户Profile ID
        /// </summary>
        public string AddThisProfileID
        {
            get
            {
                // When no profile ID is stored, the placeholder text is returned and ends up in
                // the widget script's pubid.
                return (PhotoAlbums_Settings["PhotoAlbums_AddThisProfileID"] != null && !string.IsNullOrEmpty(PhotoAlbums_Settings["PhotoAlbums_AddThisProfileID"].ToString())) ? Convert.ToString(PhotoAlbums_Settings["PhotoAlbums_AddThisProfileID"]) : "YOUR_ADDTHIS_PROFILE_ID";
            }
        }
        /// <summary>
        /// 使用自定义分享工具的代码
        /// </summary>
        public string CustomSharingTool
        {
            get
            {
                return (PhotoAlbums_Settings["PhotoAlbums_CustomSharingTool"] != null && !string.IsNullOrEmpty(PhotoAlbums_Settings["PhotoAlbums_CustomSharingTool"].ToString())) ? Convert.ToString(PhotoAlbums_Settings["PhotoAlbums_CustomSharingTool"]) : "";
            }
        }
        
        /// <summary>
        /// 分享工具(1 -- 大型工具条(带Facebook点赞按钮),2 -- 大型工具条 , 3 -- 小型工具条, 4 -- 共享按钮, 0 -- 自定义分享代码)
        /// </summary>
        public int SharingTool
        {
            get
            {
                // A stored value that is not numeric makes Convert.ToInt32 throw. Missing or empty
                // values default to the Facebook/Twitter layout.
                return (PhotoAlbums_Settings["PhotoAlbums_SharingTool"] != null && !string.IsNullOrEmpty(PhotoAlbums_Settings["PhotoAlbums_SharingTool"].ToString())) ? Convert.ToInt32(PhotoAlbums_Settings["PhotoAlbums_SharingTool"]) : (int)EnumSharingTool.fb_tw_p1_sc;
            }
        }

        #endregion

        /// <summary>
        /// The branches are checked in order against SharingTool. Any value that matches no enum
        /// member falls back to the Facebook/Twitter layout. The script tags are always appended
        /// after the chosen markup, even for custom code.
        /// </summary>
        public string ViewSharingTool(NorteNor_PhotoAlbums_Album DataItem, int TabId,TemplateFormat xf)
        {
            string result = string.Empty;
            string SharingParameter = ViewSharingParameter(DataItem, TabId,xf);
            if (SharingTool == (int)EnumSharingTool.fb_tw_p1_sc)
            {
                result = ViewDIV_fb_tw_p1_sc(SharingParameter);
            }
            else if (SharingTool == (int)EnumSharingTool.large_toolbox)
            {
                result = ViewDIV_large_toolbox(SharingParameter);
            }
            else if (SharingTool == (int)EnumSharingTool.small_toolbox)
            {
                result = ViewDIV_small_toolbox(SharingParameter);
            }
            else if (SharingTool == (int)EnumSharingTool.button)
            {
                result = ViewDIV_button(SharingParameter);
            }
            else if (SharingTool == (int)EnumSharingTool.CustomButton)
            {
                result = ViewDIV_CustomButton(SharingParameter);
            }
            else
            {
                result = ViewDIV_fb_tw_p1_sc(SharingParameter);
            }
            result = result + ViewSharingToolJS(DataItem, TabId, xf);
            return result;  
        }

        /// <summary>
        /// 分享文章的参数
        /// </summary>
        public string ViewSharingParameter(NorteNor_PhotoAlbums_Album DataItem,int TabId, TemplateFormat xf)
        {
            // The link points at the page for TabId with Token=Info and the album ID as query
            // parts. It is the same URL that ViewSharingJSParameter builds.
            string URL = DotNetNuke.Common.Globals.NavigateURL(TabId, "", new string[] { "Token=Info" ,"ID=" + DataItem.ID.ToString()});
            if (URL.IndexOf("://") < 0)
            {
                URL = string.Format("http://{0}{1}", WebHelper.GetHomeUrl(),URL);
            }
            string result = string.Empty;
            // The URL goes into the attribute as-is. The title is HTML-attribute encoded so quotes
            // cannot end the attribute.
            result += string.Format(" addthis:url=\"{0}\" ", URL);
            result += string.Format(" addthis:title=\"{0}\" ", HttpUtility.HtmlAttributeEncode(DataItem.Title), xf.ViewSummary(DataItem, 80, "..."));

            return result;
        }

        /// <summary>
        /// 分享文章的JS参数
        /// </summary>
        public string ViewSharingJSParameter(NorteNor_PhotoAlbums_Album DataItem, int TabId ,TemplateFormat xf)
        {
            string URL = DotNetNuke.Common.Globals.NavigateURL(TabId, "", new string[] { "Token=Info" ,"ID=" + DataItem.ID.ToString()});
            if (URL.IndexOf("://") < 0)
            {
                URL = string.Format("http://{0}{1}", WebHelper.GetHomeUrl(),URL);
            }
            StringBuilder result = new StringBuilder();
            result.Append("<script type=\"text/javascript\">").AppendLine();
            result.Append("var addthis_share =").AppendLine();
            result.Append("{").AppendLine();
            result.AppendFormat("url:\"{0}\",", URL).AppendLine();
            // Title and summary are JavaScript-string encoded before being placed inside double
            // quotes. The summary comes from xf.ViewSummary with 80 and "..." as arguments, giving
            // "Title - Summary".
            result.AppendFormat("title:\"{0} - {1}\"", HttpUtility.JavaScriptStringEncode(DataItem.Title), HttpUtility.JavaScriptStringEncode(xf.ViewSummary(DataItem, 80, "..."))).AppendLine();
            result.Append("}").AppendLine();
            result.Append("</script>").AppendLine();

            return result.ToString();
        }

        /// <summary>
        /// addthis分享JS工具
        /// </summary>
        public string ViewSharingToolJS(NorteNor_PhotoAlbums_Album DataItem, int TabId, TemplateFormat xf)
        {
            StringBuilder result = new StringBuilder();
            // The addthis_share object is written before the widget script tag, so it exists when
            // the widget loads.
            result.Append(ViewSharingJSParameter(DataItem, TabId, xf)).AppendLine();
            result.AppendFormat("<script type=\"text/javascript\" src=\"http://s7.addthis.com/js/250/addthis_widget.js#pubid={0}\"></script>", AddThisProfileID);
            return result.ToString();
        }

        /// <summary>
        /// 带Facebook按钮的共享按钮
        /// </summary>
        public string ViewDIV_fb_tw_p1_sc(string SharingParameter)
        {
            StringBuilder result = new StringBuilder();
            // SharingParameter is put inside the opening div, so the AddThis buttons inside share
            // the album URL and title rather than the page's own.
            result.AppendFormat("<div class=\"addthis_toolbox addthis_default_style \" {0}>", SharingParameter).AppendLine();
            result.Append("<a class=\"addthis_button_facebook_like\" fb:like:layout=\"button_count\"></a>").AppendLine();
            result.Append("<a class=\"addthis_button_tweet\"></a>").AppendLine();
            result.Append("<a class=\"addthis_button_google_plusone\" g:plusone:size=\"medium\"></a>").AppendLine();
            result.Append("<a class=\"addthis_counter addthis_pill_style\"></a>").AppendLine();
            result.Append("</div>").AppendLine();
            return result.ToString();            
        }

        /// <summary>
        /// 大的共享工具条
        /// </summary>
        public string ViewDIV_large_toolbox(string SharingParameter)
        {
            StringBuilder result = new StringBuilder();
            // Differs from the small toolbox only by the addthis_32x32_style class, which selects
            // the larger icons.
            result.AppendFormat("<div class=\"addthis_toolbox addthis_default_style addthis_32x32_style\" {0}>", SharingParameter).AppendLine();
            result.Append("<a class=\"addthis_button_preferred_1\"></a>").AppendLine();
            result.Append("<a class=\"addthis_button_preferred_2\"></a>").AppendLine();
            result.Append("<a class=\"addthis_button_preferred_3\"></a>").AppendLine();
            result.Append("<a class=\"addthis_button_preferred_4\"></a>").AppendLine();
            result.Append("<a class=\"addthis_button_compact\"></a>").AppendLine();
            result.Append("<a class=\"addthis_counter addthis_bubble_style\"></a>").AppendLine();
            result.Append("</div>").AppendLine();
            return result.ToString();   
        }

        /// <summary>
        /// 小的共享工具条
        /// </summary>
        public string ViewDIV_small_toolbox(string SharingParameter)
        {
            StringBuilder result = new StringBuilder();
            result.AppendFormat("<div class=\"addthis_toolbox addthis_default_style \" {0}>", SharingParameter).AppendLine();
            result.Append("<a class=\"addthis_button_preferred_1\"></a>").AppendLine();
            result.Append("<a class=\"addthis_button_preferred_2\"></a>").AppendLine();
            result.Append("<a class=\"addthis_button_preferred_3\"></a>").AppendLine();
            result.Append("<a class=\"addthis_button_preferred_4\"></a>").AppendLine();
            result.Append("<a class=\"addthis_button_compact\"></a>").AppendLine();
            result.Append("<a class=\"addthis_counter addthis_bubble_style\"></a>").AppendLine();
            result.Append("</div>").AppendLine();
            return result.ToString();         
        }
         
        /// <summary>
        /// 按钮
        /// </summary>
        public string ViewDIV_button(string SharingParameter)
        {
            StringBuilder result = new StringBuilder();
            // The bookmark link carries the profile ID, or the placeholder when none is stored,
            // plus the same URL and title attributes as the toolbars.
            result.AppendFormat("<a class=\"addthis_button\" href=\"http://www.addthis.com/bookmark.php?v=250&amp;pubid={0}\" {1}>", AddThisProfileID, SharingParameter).AppendLine();
            result.Append("<img src=\"http://s7.addthis.com/static/btn/v2/lg-share-en.gif\" width=\"125\" height=\"16\" alt=\"Bookmark and Share\" style=\"border:0\"/>").AppendLine();
            result.Append("</a>").AppendLine();
            return result.ToString(); 
        }

        /// <summary>
        /// 自定义分享工具
        /// </summary>
        public string ViewDIV_CustomButton(string SharingParameter)
        {
            // Returns the stored custom code unchanged. SharingParameter is not used, and an empty
            // string comes back when nothing is stored.
            return CustomSharingTool;
            
        }
    }
}
