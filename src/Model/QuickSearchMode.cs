namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// How a quick search compares the search text with the searchable text members.
    /// </summary>
    public enum QuickSearchMode
    {
        Contains,
        StartsWith,
        Endswith,
        Equals
    }
}
