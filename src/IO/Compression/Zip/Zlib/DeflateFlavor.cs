namespace CALRIBEX.TELRARA.IO.Compression.Zip.Zlib
{
    /// <summary>
    /// Store copies data without compressing it.
    /// </summary>
    internal enum DeflateFlavor
    {
        Store = 0,
        Fast = 1,
        Slow = 2
    }
}
