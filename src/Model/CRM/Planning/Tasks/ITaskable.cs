namespace CALRIBEX.TELRARA.Model.CRM.Planning.Tasks
{
    /// <summary>
    /// An entity that tasks can be planned for through a TaskPlanner.
    /// </summary>
    public interface ITaskable : IEntity, INavigatable
    {
    }
}
