namespace CALRIBEX.TELRARA.API
{
    /// <summary>
    /// A format resolved to a real serializer; see IsExactMatch for wildcard requests.
    /// </summary>
    public interface ISupportedCommunicationFormat : ICommunicationFormat
    {
        bool IsExactMatch { get; }
    }
}
