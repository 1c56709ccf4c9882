namespace CALRIBEX.TELRARA.IO.Compression.Zip.Zlib
{
    /// <summary>
    /// Direction of a zlib stream.
    /// </summary>
    public enum CompressionMode
    {
        Compress = 0,
        Decompress
    }
}
