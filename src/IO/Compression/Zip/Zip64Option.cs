namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Default and Never share value 0, so they cannot be told apart at runtime.
    /// </summary>
    public enum Zip64Option
    {
        Default = 0,
        Never = 0,
        AsNecessary = 1,
        Always
    }
}
