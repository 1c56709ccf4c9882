namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Throw is the default when the target file already exists.
    /// </summary>
    public enum ExtractExistingFileAction
    {
        Throw = 0,
        OverwriteSilently,
        DoNotOverwrite,
        InvokeExtractProgressEvent,
    }
}
