/*
 * An RSS 2.0 feed of one channel: the service fills Channel and its items, and FlushRSS writes the
 * document as the whole response (text/xml, UTF-8) and ends it. Item dates are given in RFC 822
 * form; a channel with no description takes its title.
 */
using System;
using System.Text;
using System.Web;
using System.Xml;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Rss输出
    /// </summary>
    public class Feed
    {
        private readonly Channel _Channel = new Channel();

        public Channel Channel
        {
            get { return _Channel; }
        }

        /// <summary>
        /// Writes the feed to the response and ends it
        /// </summary>
        public void FlushRSS()
        {
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = "text/xml";
            response.ContentEncoding = Encoding.UTF8;
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(response.Output, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("rss");
                writer.WriteAttributeString("version", "2.0");
                writer.WriteStartElement("channel");
                writer.WriteElementString("title", Channel.title);
                writer.WriteElementString("link", Channel.link);
                writer.WriteElementString("description", string.IsNullOrEmpty(Channel.description) ? Channel.title : Channel.description);
                foreach (Item item in Channel.Items)
                {
                    writer.WriteStartElement("item");
                    writer.WriteElementString("title", item.title ?? "");
                    writer.WriteElementString("link", item.link ?? "");
                    writer.WriteElementString("guid", item.link ?? "");
                    writer.WriteElementString("description", item.description ?? "");
                    DateTime published;
                    if (DateTime.TryParse(item.pubDate, out published))
                        writer.WriteElementString("pubDate", published.ToUniversalTime().ToString("r"));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            response.End();
        }
    }
}
