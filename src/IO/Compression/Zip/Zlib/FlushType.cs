namespace CALRIBEX.TELRARA.IO.Compression.Zip.Zlib
{
    /// <summary>
    /// Finish ends the stream; the others flush without ending it.
    /// </summary>
    public enum FlushType
    {
        None = 0,
        Partial,
        Sync,
        Full,
        Finish
    }
}
