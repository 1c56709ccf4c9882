namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Throw is the default response to an error.
    /// </summary>
    public enum ZipErrorAction
    {
        Throw = 0,
        Skip,
        Retry,
        InvokeErrorEvent,
    }
}
