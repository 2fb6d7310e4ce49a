/*
 * Builds the HTML pager for a list of records: a page-count label, First and Previous, a window of
 * at most five numbered page links, then Next and Last, all inside one div. The shorter
 * constructors chain into the six-argument one, which only stores values. CreateHtml works out the
 * page count and calls CreateUrl once for each link. In DNN mode CreateUrl carries only the page
 * parameter. Otherwise it copies chosen query-string values from the current request, so that mode
 * needs a live HTTP request.
 */
namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 分页类
    /// </summary>
    public class Pager
    {
        /// <summary>
        /// Both shorter overloads pass false for the remaining flags, so by default the pager uses
        /// query-string mode and keeps only the listed keys.
        /// </summary>
        public Pager(int __PageIndex, int __PageSize, int __ModuleId, int __RecordCount)
            : this(__PageIndex, __PageSize, __ModuleId, __RecordCount, false)
        {

        }

        public Pager(int __PageIndex, int __PageSize, int __ModuleId, int __RecordCount, bool __IsDnnPager)
            : this(__PageIndex, __PageSize, __ModuleId, __RecordCount, __IsDnnPager, false)
        {

        }
        /// <summary>
        /// Every constructor ends in the six-argument one, which overwrites all six of these
        /// initial values.
        /// </summary>
        private int PageIndex = 1;
        private int PageSize = 10;
        private int ModuleId = 0;
        private int RecordCount = 0;
        private bool IsDnnPager = true;
        private bool IsParameter = false;

        DotNetNuke.Entities.Modules.PortalModuleBase pmb = new DotNetNuke.Entities.Modules.PortalModuleBase();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="__PageIndex">当前页码</param>
        /// <param name="__PageSize">每页记录数</param>
        /// <param name="__ModuleId">模块唯一标识</param>
        /// <param name="__RecordCount">总记录数</param>
        /// <param name="__IsDnnPager">是否使用DNN的模式作为跳转方式</param>
        /// <param name="__IsParameter">使用参数传递模式</param>
        public Pager(int __PageIndex, int __PageSize, int __ModuleId, int __RecordCount, bool __IsDnnPager, bool __IsParameter)
        {
            PageIndex = __PageIndex;
            PageSize = __PageSize;
            ModuleId = __ModuleId;
            RecordCount = __RecordCount;
            IsDnnPager = __IsDnnPager;
            IsParameter = __IsParameter;
        }

        /// <summary>
        /// 生成HTML代码
        /// </summary>
        /// <returns>html</returns>
        public string CreateHtml()
        {
            System.Text.StringBuilder sbHtml = new System.Text.StringBuilder();

            // No records gives an empty string with no div at all. PageSize must be non-zero,
            // because the division below throws DivideByZeroException on zero.
            if (RecordCount == 0)
            {
                return sbHtml.ToString();
            }
            else
            {
                //总页数
                int PageCount = RecordCount / PageSize;
                // Rounds up: 23 records at 10 per page gives 2, and the remainder of 3 makes it 3
                // pages.
                if (RecordCount % PageSize > 0) { PageCount++; }

                string _PageInfo = string.Empty;
                string _PageFirst = string.Empty;
                string _PageNext = string.Empty;
                string _PageList = string.Empty;

                #region pageFirst
                //首页
                if (PageIndex != 1)
                {
                    // Any index other than 1 gets live First and Previous links. Previous points
                    // to PageIndex - 1.
                    _PageFirst = string.Format("{0}<a class=\"button\" href=\"{1}\">{2}</a>", _PageFirst, System.Web.HttpUtility.HtmlAttributeEncode(CreateUrl(1)),DotNetNuke.Services.Localization.Localization.GetString("First",DotNetNuke.Services.Localization.Localization.SharedResourceFile));
                    _PageFirst = string.Format("{0}<a class=\"button\" href=\"{1}\">{2}</a>", _PageFirst, System.Web.HttpUtility.HtmlAttributeEncode(CreateUrl(PageIndex - 1)),DotNetNuke.Services.Localization.Localization.GetString("Previous",DotNetNuke.Services.Localization.Localization.SharedResourceFile));
                }
                else
                {
                    _PageFirst = string.Format("{0}<span class=\"disabled\">{1}</span>", _PageFirst,DotNetNuke.Services.Localization.Localization.GetString("First",DotNetNuke.Services.Localization.Localization.SharedResourceFile));
                    _PageFirst = string.Format("{0}<span class=\"disabled\">{1}</span>", _PageFirst,DotNetNuke.Services.Localization.Localization.GetString("Previous",DotNetNuke.Services.Localization.Localization.SharedResourceFile));
                }
                #endregion

                #region pageNext
                //尾页
                if (PageIndex < PageCount && PageCount > 1)
                {
                    // Next and Last are links only while pages remain after the current one. On
                    // the last page, or with a single page, they are disabled spans.
                    _PageNext = string.Format("{0}<a class=\"button\" href=\"{1}\">{2}</a>", _PageNext, System.Web.HttpUtility.HtmlAttributeEncode(CreateUrl(PageIndex + 1)),DotNetNuke.Services.Localization.Localization.GetString("Next",DotNetNuke.Services.Localization.Localization.SharedResourceFile));
                    _PageNext = string.Format("{0}<a class=\"button\" href=\"{1}\">{2}</a>", _PageNext, System.Web.HttpUtility.HtmlAttributeEncode(CreateUrl(PageCount)),DotNetNuke.Services.Localization.Localization.GetString("Last",DotNetNuke.Services.Localization.Localization.SharedResourceFile));
                }
                else
                {
                    _PageNext = string.Format("{0}<span class=\"disabled\">{1}</span>", _PageNext,DotNetNuke.Services.Localization.Localization.GetString("Next",DotNetNuke.Services.Localization.Localization.SharedResourceFile));
                    _PageNext = string.Format("{0}<span class=\"disabled\">{1}</span>", _PageNext,DotNetNuke.Services.Localization.Localization.GetString("Last",DotNetNuke.Services.Localization.Localization.SharedResourceFile));
                }
                #endregion

                #region pageList
                //显示当前页
                int PageNumberStart = 1;
                int PageNumberEnd = PageCount;
                // With 10 pages, index 5 shows 3..7, indexes 1 and 2 show 1..5, and indexes 9 and
                // 10 show 6..10. With five or fewer pages, every page is listed.
                if (PageCount > 5)
                {
                    //根据当前页的代码做相应调整
                    if (PageIndex > 2 && PageIndex < PageCount - 1)
                    {
                        PageNumberStart = PageIndex - 2;
                        PageNumberEnd = PageIndex + 2;
                    }
                    else if (PageIndex <= 2)
                    {
                        PageNumberStart = 1;
                        PageNumberEnd = 5;
                    }
                    else if (PageIndex >= PageCount - 1)
                    {
                        PageNumberStart = PageCount - 4;
                        PageNumberEnd = PageCount;
                    }
                }

                for (int k = PageNumberStart; k <= PageNumberEnd; k++)
                {
                    if (PageIndex == k)
                    {
                        // The current page is plain text in brackets, not a link.
                        _PageList = _PageList + "<span class=\"disabled\">[" + k + "]</span>";
                    }
                    else
                    {
                        _PageList = _PageList + "<a class=\"button\" href=\"" + System.Web.HttpUtility.HtmlAttributeEncode(CreateUrl(k)) + "\">" + k + "</a>";
                    }
                }
                // The "Pages" text is a format string that gets the current page as {0} and the
                // page count as {1}.
                _PageInfo = string.Format(DotNetNuke.Services.Localization.Localization.GetString("Pages"), PageIndex, PageCount);
                #endregion

                sbHtml.Append("<div class=\"pager\">");
                sbHtml.Append(_PageInfo + _PageFirst + _PageList + _PageNext);
                sbHtml.Append("</div>");
                return sbHtml.ToString();
            }
        }

        /// <summary>
        /// 生成URL字符串
        /// </summary>
        private string CreateUrl(int _PageIndex)
        {
            // The module id in the parameter name lets several pagers on one page move
            // independently. Every other query value is dropped.
            if (this.IsDnnPager)
                return DotNetNuke.Common.Globals.NavigateURL("", new string[] { string.Format("PageIndex{0}={1}", this.ModuleId, _PageIndex) });
            else
            {
                string pageindex = string.Format("pageindex{0}", this.ModuleId);

                System.Collections.Specialized.NameValueCollection localQs = System.Web.HttpContext.Current.Request.QueryString;
                System.Collections.Generic.List<string> qs = new System.Collections.Generic.List<string>();
                // The keep list is lowercased, and incoming keys are lowercased before comparison,
                // so matching ignores case. IsParameter skips this list and keeps every key.
                string[] keepKeys = ("calendar,archive,categoryid,search,searchtag,author,token,AlbumID,ID," + new DotNetNuke.Entities.Modules.ModuleController().GetModuleSettings(this.ModuleId)["PhotoAlbums_Seo_UrlParameterName"]).ToLower().Split(',');

                foreach (string key in localQs.AllKeys)
                {
                    // A query-string value with no name shows up as a null key, so it is skipped.
                    if (!string.IsNullOrEmpty(key))
                    {
                        if (this.IsParameter || System.Array.IndexOf(keepKeys, key.ToLower()) >= 0)
                        {
                            // The old page index is left out so it is not repeated next to the new
                            // one added below.
                            if (pageindex != key.ToLower())
                            {
                                qs.Add(string.Format("{0}={1}", key, System.Web.HttpUtility.UrlEncode(localQs[key])));
                            }
                        }
                    }
                }

                qs.Add(string.Format("{0}={1}", pageindex, _PageIndex));

                return DotNetNuke.Common.Globals.NavigateURL("", qs.ToArray());
            }
        }
    }
}
