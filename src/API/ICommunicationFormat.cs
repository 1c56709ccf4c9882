namespace CALRIBEX.TELRARA.API
{
    /// <summary>
    /// A media type from an Accept or Content-Type header with its parameters (values).
    /// </summary>
    public interface ICommunicationFormat : IValueContainer
    {
        string MimeType { get; }

        /// <summary>
        /// The "version" parameter; null when absent.
        /// </summary>
        string Version { get; }
    }
}
