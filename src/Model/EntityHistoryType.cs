namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Create is 0, so an unset value reads as Create.
    /// </summary>
    public enum EntityHistoryType
    {
        Create = 0,
        Change,
        Delete,
        Custom,
    }
}
