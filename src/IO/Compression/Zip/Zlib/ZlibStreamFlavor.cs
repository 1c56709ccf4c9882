namespace CALRIBEX.TELRARA.IO.Compression.Zip.Zlib
{
    /// <summary>
    /// Values are fixed, so do not renumber.
    /// </summary>
    internal enum ZlibStreamFlavor
    {
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952
    }
}
