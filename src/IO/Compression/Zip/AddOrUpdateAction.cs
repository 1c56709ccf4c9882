namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// AddOnly stops an existing entry from being replaced.
    /// </summary>
    internal enum AddOrUpdateAction
    {
        AddOnly = 0,
        AddOrUpdate
    }
}
