namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Tree item that also carries a category ID.
    /// </summary>
    public interface ICategorizedTreeItem : ITreeItem, IEntity, INavigatable
    {
        int CategoryID { get; }
    }
}
