namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Default and Never share value 0, so they compare equal.
    /// </summary>
    public enum ZipOption
    {
        Default = 0,
        Never = 0,
        AsNecessary = 1,
        Always
    }
}
