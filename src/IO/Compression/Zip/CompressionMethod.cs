namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Values are the zip format's method codes: 0 stored, 8 deflate.
    /// </summary>
    public enum CompressionMethod
    {
        None = 0,
        Deflate = 8
    }
}
