namespace CALRIBEX.TELRARA.Model.Planning
{
    /// <summary>
    /// An entity that can be planned as a resource; the Planning module needs at least one.
    /// </summary>
    public interface IPlannable : IEntity, INavigatable
    {
    }
}
