namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Access, modification and creation times.
    /// </summary>
    internal enum WhichTime
    {
        atime,
        mtime,
        ctime
    }
}
