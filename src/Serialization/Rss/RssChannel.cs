namespace CALRIBEX.TELRARA.Serialization.Rss
{
    /// <summary>
    /// The channel details RssWriter writes before its items.
    /// </summary>
    public class RssChannel
    {
        public string Title { set; get; }
        public string Description { set; get; }
        public string ImageUrl { set; get; }
        public string Link { set; get; }
    }
}
