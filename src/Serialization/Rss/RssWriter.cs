using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using System.Xml;

namespace CALRIBEX.TELRARA.Serialization.Rss
{
    public class RssItemEnclosure
    {
        public string Url { set; get; }
        public Int32 Size { set; get; }
        public string MimeType { set; get; }
    }
    /// <summary>
    /// Collects channel details and items in memory and writes them as an RSS 2.0 feed only when
    /// Flush is called; each Write method returns this so calls can be chained.
    /// </summary>
    public class RssWriter
    {
        private RssChannel _channel = new RssChannel();
        private List<RssItem> _items = new List<RssItem>();

        public RssWriter WriteTitle(string value)
        {
            _channel.Title = value;
            return this;
        }

        public RssWriter WriteDescription(string value)
        {
            _channel.Description = value;
            return this;
        }

        public RssWriter WriteImageUrl(string value)
        {
            _channel.ImageUrl = value;
            return this;
        }

        public RssWriter WriteLink(string value)
        {
            _channel.Link = value;
            return this;
        }

        public RssWriter WriteItem(string id, DateTime publishDate, string title, string description, string url)
        {
            RssItem item = new RssItem();
            item.ID = id;
            item.PublishDate = publishDate;
            item.Title = title;
            item.Description = description;
            item.Url = url;

            return WriteItem(item);
        }

        public RssWriter WriteItem(RssItem item)
        {
            // Contains compares items by RssItem equality, so adding an equal item again is
            // ignored; items are written in the order they were first added.
            if (!_items.Contains(item))
                _items.Add(item);

            return this;
        }

        public byte[] Flush()
        {
            using (MemoryStream tempStream = new MemoryStream())
            {
                Flush(tempStream);
                return tempStream.ToArray();
            }
        }

        private void FlushItem(XmlTextWriter writer, RssItem item)
        {
            writer.WriteStartElement("item");
            writer.WriteStartElement("guid");
            writer.WriteAttributeString("isPermaLink", "false");
            // ID must not be null, or ToString throws while writing.
            writer.WriteValue(item.ID.ToString());
            writer.WriteEndElement();
            writer.WriteElementString("title", item.Title);
            writer.WriteElementString("link", item.Url);
            writer.WriteElementString("description", item.Description);
            // RFC 822 date, as RSS 2.0 asks: "Mon, 03 Mar 2014 09:00:00 GMT".
            writer.WriteElementString("pubDate", item.PublishDate.ToUniversalTime().ToString("r", System.Globalization.CultureInfo.InvariantCulture));
            // The enclosure element is written only when an enclosure with a non-empty Url is set.
            if (item.Enclosure != null && !string.IsNullOrEmpty(item.Enclosure.Url))
            {
                writer.WriteStartElement("enclosure");
                writer.WriteAttributeString("url", item.Enclosure.Url);
                writer.WriteAttributeString("length", item.Enclosure.Size.ToString());
                writer.WriteAttributeString("type", item.Enclosure.MimeType);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public void Flush(Stream stream)
        {
            // The writer is never closed, so the caller's stream stays open after writing.
            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
            writer.WriteStartDocument();
            writer.WriteStartElement("rss");
            writer.WriteAttributeString("version", "2.0");
            writer.WriteStartElement("channel");

            writer.WriteElementString("title", _channel.Title);
            writer.WriteElementString("description", _channel.Description);
            writer.WriteElementString("link", _channel.Link);

            // The image block reuses the channel title and link.
            writer.WriteStartElement("image");
            writer.WriteElementString("title", _channel.Title);
            writer.WriteElementString("url", _channel.ImageUrl);
            writer.WriteElementString("link", _channel.Link);
            writer.WriteEndElement();

            foreach (RssItem item in _items)
                FlushItem(writer, item);

            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
            // Pushes buffered output into the stream; without it the stream could be left
            // incomplete when the byte array is taken.
            writer.Flush();
        }
    }
}
