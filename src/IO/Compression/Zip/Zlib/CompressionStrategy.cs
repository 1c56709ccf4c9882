namespace CALRIBEX.TELRARA.IO.Compression.Zip.Zlib
{
    /// <summary>
    /// Default is the normal mode; HuffmanOnly skips string matching.
    /// </summary>
    public enum CompressionStrategy
    {
        Default = 0,
        Filtered = 1,
        HuffmanOnly = 2
    }
}
