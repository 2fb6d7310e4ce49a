/*
 * Flash messages of the back office. A control queues a text of App_LocalResources/Message.ascx.resx
 * (formatted with its arguments) or its own text; the shell (Index_Manager) shows what is queued for
 * its module and empties the queue. Messages are kept in the session, so one queued before a
 * Response.Redirect shows on the page redirected to; with IsPostBack set they are kept for this
 * response only. Nothing is shown, and nothing taken, while the response is a redirect.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Localization;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 信息提示
    /// </summary>
    public class MessageTips
    {
        private const string KeyPrefix = "NorteNor_PhotoAlbums_MessageTips_";

        /// <summary>
        /// True: the message is for the page this request renders (no redirect follows);
        /// false (default): it is also kept for the next page of the session
        /// </summary>
        public bool IsPostBack { get; set; }

        /// <summary>
        /// Kind of the message that Put queues
        /// </summary>
        public EnumTips MsgType { get; set; }

        /// <summary>
        /// Text of the message that Put queues
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Queues the text of a key of Message.ascx.resx, formatted with the arguments, for the owner's module
        /// </summary>
        public void LoadMessage(string ResourceKey, EnumTips Type, Control Owner, params object[] Args)
        {
            string text = Localization.GetString(ResourceKey, Localization.GetResourceFile(Owner, "Message.ascx.resx"));
            if (string.IsNullOrEmpty(text))
                text = ResourceKey;
            if (Args != null && Args.Length > 0)
            {
                try { text = string.Format(text, Args); }
                catch (FormatException) { }
            }
            Queue(ModuleOf(Owner)).Add(Html(Type, text));
        }

        /// <summary>
        /// Queues Content as a message of the kind MsgType, for the module of the request
        /// </summary>
        public void Put()
        {
            Queue(ModuleOf(null)).Add(Html(MsgType, Content));
        }

        /// <summary>
        /// The HTML of the messages queued for the owner's module, which leave the queue
        /// </summary>
        public string PostHtml(Control Owner)
        {
            HttpContext context = HttpContext.Current;
            if (context == null || IsRedirect(context.Response))
                return "";
            int moduleId = ModuleOf(Owner);
            StringBuilder html = new StringBuilder();
            foreach (string message in Take(context.Session != null ? context.Session[KeyPrefix + moduleId] : null))
                html.Append(message);
            foreach (string message in Take(context.Items[KeyPrefix + moduleId]))
                html.Append(message);
            if (context.Session != null)
                context.Session.Remove(KeyPrefix + moduleId);
            context.Items.Remove(KeyPrefix + moduleId);
            return html.ToString();
        }

        /// <summary>
        /// Same as PostHtml
        /// </summary>
        public string Post(Control Owner)
        {
            return PostHtml(Owner);
        }

        /// <summary>
        /// The list the messages of the module go to: the request's for IsPostBack or without a session, else the session's
        /// </summary>
        private List<string> Queue(int ModuleId)
        {
            HttpContext context = HttpContext.Current;
            if (context == null)
                return new List<string>();
            string key = KeyPrefix + ModuleId;
            bool session = !IsPostBack && context.Session != null;
            List<string> list = (session ? context.Session[key] : context.Items[key]) as List<string>;
            if (list == null)
            {
                list = new List<string>();
                if (session)
                    context.Session[key] = list;
                else
                    context.Items[key] = list;
            }
            return list;
        }

        private static bool IsRedirect(HttpResponse Response)
        {
            return Response.IsRequestBeingRedirected || !string.IsNullOrEmpty(Response.RedirectLocation) || (Response.StatusCode >= 300 && Response.StatusCode < 400);
        }

        private static List<string> Take(object Queued)
        {
            return Queued as List<string> ?? new List<string>();
        }

        /// <summary>
        /// The module of the owner (a module control or one of the module's pages), else of the request's ModuleId
        /// </summary>
        private static int ModuleOf(Control Owner)
        {
            for (Control control = Owner; control != null; control = control.Parent)
            {
                PortalModuleBase module = control as PortalModuleBase;
                if (module != null && module.ModuleConfiguration != null)
                    return module.ModuleId;
                BasePage page = control as BasePage;
                if (page != null)
                    return page.ModuleId;
            }
            return HttpContext.Current != null ? WebHelper.GetIntParam(HttpContext.Current.Request, "ModuleId", 0) : 0;
        }

        private static string Html(EnumTips Type, string Text)
        {
            string css = Type == EnumTips.Success ? "alert-success" : Type == EnumTips.Warning ? "alert-warning" : Type == EnumTips.Error ? "alert-danger" : "alert-info";
            return string.Format("<div class=\"alert {0}\"><button type=\"button\" class=\"close\" onclick=\"this.parentNode.style.display='none';\">&times;</button>{1}</div>",
                css, HttpUtility.HtmlEncode(Text ?? ""));
        }
    }
}
