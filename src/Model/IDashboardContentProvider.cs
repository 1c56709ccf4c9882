namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Supplies the dashboard content for the whole application or for one entity type (set by
    /// the access policies).
    /// </summary>
    public interface IDashboardContentProvider
    {
    }
}
