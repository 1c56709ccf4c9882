namespace CALRIBEX.TELRARA
{
    /// <summary>
    /// Release stage, from Alpha up to Stable.
    /// </summary>
    public enum VersionType
    {
        Alpha,
        Beta,
        Stable
    }
}
