/*
 * A navigable entity in a tree that returns its parent item.
 */
namespace CALRIBEX.TELRARA.Model
{
    public interface ITreeItem : IEntity, INavigatable
    {
        ITreeItem GetParent();
    }
}
