namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Direction of an encryption pass.
    /// </summary>
    internal enum CryptoMode
    {
        Encrypt,
        Decrypt,
    }
}
