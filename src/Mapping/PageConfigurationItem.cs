namespace CALRIBEX.TELRARA.Mapping
{
    /// <summary>
    /// Maps a page name to the resource that serves it.
    /// </summary>
    public class PageConfigurationItem
    {
        public string ResourceUrl { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Maps an app reference name to its resource.
    /// </summary>
    public class AppConfigurationItem
    {
        public string ResourceUrl { get; set; }

        /// <summary>
        /// reference name for app
        /// </summary>
        public string Name { get; set; }
    }
}
