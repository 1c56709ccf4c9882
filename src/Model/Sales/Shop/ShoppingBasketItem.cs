using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.ProductManagement;
using CALRIBEX.TELRARA.Security;
namespace CALRIBEX.TELRARA.Model.Sales.Shop
{
    [DeniedPermissions(AuthorizationLevel.Query)]
    [PersistedEntity]
    public class ShoppingBasketItem : StorableObject
    {
        [InverseRelatedProperty("Items")]
        [PersistedState()]
        public virtual ShoppingBasket ShoppingBasket { get; set; }
        
        [AvailablePermission(AuthorizationLevel.Select | AuthorizationLevel.Insert)]
        [DynamicEnumerator]
        [PersistedState()][Required]
        public virtual IProduct Product { get; set; }

        [PersistedState()]
        public virtual int Amount { get; set; }

        /// <summary>
        /// VAT is taken on the line's Price (Amount times GetFinalPrice), as on an order's line; both
        /// need Product and ShoppingBasket set, or they throw.
        /// </summary>
        [FormatString("{0:C}")]
        public virtual decimal Vat { get { return (Product.GetVat().Percentage / 100) * (Amount * Product.GetFinalPrice(this.ShoppingBasket.Customer)); } }
        /// <summary>
        /// Uses the basket customer's final price, so the line price depends on that customer.
        /// </summary>
        [FormatString("{0:C}")]
        public virtual decimal Price { get { return Amount * Product.GetFinalPrice(this.ShoppingBasket.Customer); } }

        public override string ToString()
        {
            return $"{Amount} x {Product}";
        }
    }
}
