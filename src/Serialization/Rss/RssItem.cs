using System;

namespace CALRIBEX.TELRARA.Serialization.Rss
{
    /// <summary>
    /// One feed item. Two items are equal when their IDs (the guid of the feed) are equal, so
    /// RssWriter writes an item only once.
    /// </summary>
    public class RssItem
    {
        public string ID { set; get; }
        public DateTime PublishDate { set; get; }
        public string Title { set; get; }
        public string Description { set; get; }
        public string Url { set; get; }
        public RssItemEnclosure Enclosure { set; get; }

        public override bool Equals(object obj)
        {
            RssItem other = obj as RssItem;
            if (other == null)
                return false;

            if (ID == null || other.ID == null)
                return ReferenceEquals(this, other);

            return ID == other.ID;
        }

        public override int GetHashCode()
        {
            return ID == null ? base.GetHashCode() : ID.GetHashCode();
        }
    }
}
