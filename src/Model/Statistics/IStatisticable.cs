namespace CALRIBEX.TELRARA.Model.Statistics
{
    /// <summary>
    /// An entity whose hits are counted in statistic groups, keyed by its ID.
    /// </summary>
    public interface IStatisticable : IEntity, INavigatable
    {
    }
}
