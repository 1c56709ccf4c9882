namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Level taken by ImportanceAttribute.
    /// </summary>
    public enum ImportanceLevel
    {
        High
    }
}
