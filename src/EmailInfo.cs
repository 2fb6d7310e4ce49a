/*
 * Holds one notification mail waiting in MailScheduler's queue: sender and recipient addresses, the
 * subject, the HTML content rendered from a mail template, and the settings of the module that sent
 * it. NetHelper.SendMail delivers it.
 */
using System;
using System.Collections;

namespace NorteNor.Modules.PhotoAlbums
{
	/// <summary>
	/// 邮件信息
	/// </summary>
    [Serializable()]
    public class EmailInfo
	{
        /// <summary>
        /// 发件人: the address the mail is on behalf of (a commenter's email)
        /// </summary>
        public string MailFrom { get; set; }
        /// <summary>
        /// 收件人: one address, or several separated by "," or ";"
        /// </summary>
        public string MailTo { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string Subject { get; set; }
        /// <summary>
        /// 内容 (HTML)
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 模块设置: the settings of the module that sent the mail
        /// </summary>
        public Hashtable Settings { get; set; }

        public EmailInfo()
        {
            MailFrom = string.Empty;
            MailTo = string.Empty;
            Subject = string.Empty;
            Content = string.Empty;
            Settings = new Hashtable();
        }
    }
}
