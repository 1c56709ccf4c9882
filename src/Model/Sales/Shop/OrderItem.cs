using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.ProductManagement;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Model.Accounting;

namespace CALRIBEX.TELRARA.Model.Sales.Shop
{
    /// <summary>
    /// Amounts are derived from Settings at read time, so changing Settings changes the totals of
    /// an existing order.
    /// </summary>
    [PersistedEntity]
    [AvailablePermission(AuthorizationLevel.Select | AuthorizationLevel.Insert)]
    public class OrderItem : StorableObject
    {
        /// <summary>
        /// VAT is charged on the discounted price. Example: price 100, discount 10 percent, VAT 21
        /// percent gives 90 and 18.90.
        /// </summary>
        [FormatString("{0:C}")]
        public virtual decimal Vat
        {
            get
            {
                // Missing settings or a missing VAT rate count as zero VAT rather than an error.
                if (Settings == null || Settings.Vat == null) return 0;
                return Settings.Vat.Percentage / 100 * FinalPrice;
            }
        }
        [FormatString("{0:C}")]
        public virtual decimal Price
        {
            get
            {
                if (Settings == null) return 0;
                // A zero or negative Amount gives a zero or negative price.
                return Settings.ItemPrice * Amount;
            }
        }
        [FormatString("{0:C}")]
        public virtual decimal Discount
        {
            get
            {
                if (Settings == null || Settings.Discount == null) return 0;
                // Discount is a percentage of the undiscounted line price, not of the unit price.
                return Settings.Discount.Percentage / 100 * Price;
            }
        }
        [FormatString("{0:C}")]
        public virtual decimal FinalPrice { get { return Price - Discount; } }
        [FormatString("{0:C}")]
        public virtual decimal FinalPriceIncludingVat { get { return FinalPrice + Vat; } }

        [PersistedState()]
        public virtual OrderItemSettings Settings { get; set; }

        [DefaultOutput]
        [PersistedState()]
        [DynamicEnumerator]
        public virtual IProduct Product { get; set; }

        [DefaultOutput]
        [PersistedState()]
        public virtual int Amount { get; set; }

        [InverseRelatedProperty("Items")]
        [DynamicEnumerator()]
        [PersistedState()]
        public virtual Order Order { get; set; }
        
        public override string ToString()
        {
            return $"{Amount} x {Product}, Vat:";
        }
    }
}
