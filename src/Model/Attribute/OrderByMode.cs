namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Sort direction.
    /// </summary>
    public enum OrderByMode
    {
        Ascending,
        Descending
    }
}
