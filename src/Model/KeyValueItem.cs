namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Plain holder of a key, value, summary and thumbnail.
    /// </summary>
    public class KeyValueItem
    {
        public string Key { get; set; }

        public string Summary { get; set; }

        public string Thumbnail { get; set; }

        public string Value { get; set; }
    }
}
