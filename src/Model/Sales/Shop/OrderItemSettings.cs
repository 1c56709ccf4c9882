using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Accounting;
using CALRIBEX.TELRARA.Model.ProductManagement;

namespace CALRIBEX.TELRARA.Model.Sales.Shop
{
    /// <summary>
    /// Price, discount and VAT rate stored with the order item, separate from the product's own
    /// price settings.
    /// </summary>
    public class OrderItemSettings
    {
        [PersistedState()]
        [DynamicEnumerator()]
        public virtual Vat Vat { get; set; }

        [PersistedState()]
        [DynamicEnumerator()]
        public virtual Discount Discount { get; set; }

        [PersistedState()]
        public virtual decimal ItemPrice { get; set; }
    }
}
