using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Items may have several parents.
    /// </summary>
    public interface IFamilyTreeItem : IEntity, INavigatable
    {
        IEnumerable<IFamilyTreeItem> GetParents();
    }
}
