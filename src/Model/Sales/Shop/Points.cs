using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Sales.Shop;

namespace CALRIBEX.TELRARA.Model.Sales.Shop
{
    /// <summary>
    /// Stored entity with no state of its own.
    /// </summary>
    public class Points : StorableObject
    {
    }
}
