namespace CALRIBEX.TELRARA.Security.Principal
{
    /// <summary>
    /// Pairs a display name with its query text.
    /// </summary>
    public class Query
    {
        public string Name { get; set; }

        public string QueryString { get; set; }
    }
}
