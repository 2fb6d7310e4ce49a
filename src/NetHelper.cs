/*
 * Sends the module's mail through System.Net.Mail with the SMTP settings of the site's configuration
 * (system.net/mailSettings; the example host delivers to a pickup folder as .eml files). The body is
 * HTML in UTF-8. The From address is the EmailInfo's MailFrom, else the one configured there. It runs
 * on MailScheduler's background thread, so it uses no HttpContext, and it never throws: a mail that
 * cannot be sent is written to the trace and dropped, since an exception there would end the worker
 * thread and the process.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Configuration;
using System.Net.Mail;
using System.Text;
using System.Web;

namespace NorteNor.Modules.PhotoAlbums
{
	/// <summary>
	/// 网络辅助
	/// </summary>
    public static class NetHelper
	{
        /// <summary>
        /// 发送邮件: a mail without a valid recipient or sender is skipped
        /// </summary>
        public static void SendMail(EmailInfo Email)
        {
            try
            {
                if (Email == null)
                    return;
                List<MailAddress> recipients = ParseAddresses(Email.MailTo);
                if (recipients.Count == 0)
                    return;

                SmtpSection smtp = ConfigurationManager.GetSection("system.net/mailSettings/smtp") as SmtpSection;
                MailAddress sender = ParseAddresses(Email.MailFrom).Find(a => true);
                MailAddress configured = ParseAddresses(smtp == null ? null : smtp.From).Find(a => true);

                using (MailMessage message = new MailMessage())
                {
                    message.From = sender ?? configured;
                    if (message.From == null)
                    {
                        Trace.TraceWarning("NetHelper.SendMail: no sender address for \"{0}\"", Email.Subject);
                        return;
                    }
                    foreach (MailAddress to in recipients)
                        message.To.Add(to);
                    // a subject is one line
                    message.Subject = (Email.Subject ?? string.Empty).Replace("\r", " ").Replace("\n", " ").Trim();
                    message.SubjectEncoding = Encoding.UTF8;
                    message.Body = Email.Content ?? string.Empty;
                    message.BodyEncoding = Encoding.UTF8;
                    message.IsBodyHtml = true;

                    using (SmtpClient client = CreateClient(smtp))
                    {
                        client.Send(message);
                    }
                }
            }
            catch (Exception exc)
            {
                Trace.TraceError("NetHelper.SendMail: \"{0}\" to {1} not sent: {2}", Email.Subject, Email.MailTo, exc);
            }
        }

        /// <summary>
        /// The valid addresses of a list separated by "," or ";"; invalid ones are left out
        /// </summary>
        private static List<MailAddress> ParseAddresses(string addresses)
        {
            List<MailAddress> list = new List<MailAddress>();
            if (string.IsNullOrEmpty(addresses))
                return list;
            foreach (string item in addresses.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string address = item.Trim();
                if (address.Length == 0)
                    continue;
                try
                {
                    list.Add(new MailAddress(address));
                }
                catch (FormatException)
                {
                    Trace.TraceWarning("NetHelper.SendMail: \"{0}\" is not a mail address", address);
                }
            }
            return list;
        }

        /// <summary>
        /// A client with the configured delivery: Mono's SmtpClient does not take the delivery method
        /// and pickup folder from the configuration by itself, so they are copied here
        /// </summary>
        private static SmtpClient CreateClient(SmtpSection smtp)
        {
            SmtpClient client = new SmtpClient();
            if (smtp == null)
                return client;
            client.DeliveryMethod = smtp.DeliveryMethod;
            if (smtp.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
            {
                string folder = smtp.SpecifiedPickupDirectory == null ? null : smtp.SpecifiedPickupDirectory.PickupDirectoryLocation;
                if (!string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(HttpRuntime.AppDomainAppPath, folder);
                    Directory.CreateDirectory(folder);
                    client.PickupDirectoryLocation = folder;
                }
            }
            else if (smtp.DeliveryMethod == SmtpDeliveryMethod.Network && string.IsNullOrEmpty(client.Host)
                && smtp.Network != null && !string.IsNullOrEmpty(smtp.Network.Host))
            {
                client.Host = smtp.Network.Host;
                client.Port = smtp.Network.Port;
                client.EnableSsl = smtp.Network.EnableSsl;
                if (!string.IsNullOrEmpty(smtp.Network.UserName))
                    client.Credentials = new NetworkCredential(smtp.Network.UserName, smtp.Network.Password);
            }
            return client;
        }
    }
}
