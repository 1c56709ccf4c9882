namespace CALRIBEX.TELRARA.Model.Poll
{
    /// <summary>
    /// An entity type a poll can be held over.
    /// </summary>
    public interface IPollable : IEntity, INavigatable
    {
    }
}
