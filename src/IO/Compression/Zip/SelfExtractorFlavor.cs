namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Kind of executable produced as a self-extractor.
    /// </summary>
    public enum SelfExtractorFlavor
    {
        ConsoleApplication = 0,
        WinFormsApplication = 1
    }
}
