namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Where an entry's data comes from; None is the unset state.
    /// </summary>
    public enum ZipEntrySource
    {
        None = 0,
        FileSystem,
        Stream,
        ZipFile,
        WriteDelegate,
        JitStream,
        ZipOutputStream,
    }
}
