namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Numeric values are fixed, so do not renumber.
    /// </summary>
    public enum EncryptionAlgorithm
    {
        None = 0,
        PkzipWeak = 1,
        Unsupported = 4
    }
}
