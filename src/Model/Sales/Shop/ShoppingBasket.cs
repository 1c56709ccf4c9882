using System;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.ProductManagement;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.Sales.Shop
{
    /// <summary>
    /// A customer's basket (one per customer, see ICustomerExtensions.GetShoppingBasket); its items
    /// become an order's lines at the prices of the moment.
    /// </summary>
    [DeniedPermissions(AuthorizationLevel.Query)]
    [PersistedEntity]
    public class ShoppingBasket : StorableObject
    {
        [PersistedState()]
        public virtual ICustomer Customer { get; set; }

        [RemoveFromListMethod(RemoveFromListMethod.Delete)]
        [RelatedProperty("ShoppingBasket")]
        [PersistedState()]
        public virtual IList<ShoppingBasketItem> Items { get; set; }

        [ModelMethod]
        public virtual void AddProductToBasket(IProduct product, int amount)
        {
            if (Items == null) Items = new List<ShoppingBasketItem>();
            var item = new ShoppingBasketItem { ShoppingBasket = this, Product = product, Amount = amount };
            Items.Add(item);
            EntityHelper.Save(item);
        }

        [ModelMethod]
        public virtual void ClearShoppingBasket()
        {
            if (Items == null) return;
            foreach (var item in new List<ShoppingBasketItem>(Items))
            {
                Items.Remove(item);
                EntityHelper.Delete(item);
            }
        }

        /// <summary>
        /// The order's lines keep the customer's price, the sale's discount and the VAT rate of
        /// this moment; the basket is emptied. An empty basket throws EmptyBasketException.
        /// </summary>
        [ModelMethod]
        public virtual Order CreateOrderFromOrderQueue()
        {
            if (Items == null || Items.Count == 0) throw new EmptyBasketException();
            var order = new Order { Customer = Customer, OrderDate = DateTime.Now, State = OrderState.New, Items = new List<OrderItem>() };
            foreach (var item in Items)
            {
                var product = item.Product as Product;
                order.Items.Add(new OrderItem
                {
                    Order = order,
                    Product = item.Product,
                    Amount = item.Amount,
                    Settings = new OrderItemSettings
                    {
                        ItemPrice = item.Product.GetPrice(Customer),
                        Discount = product == null ? null : product.Sale?.Discount,
                        Vat = item.Product.GetVat()
                    }
                });
            }
            EntityHelper.Save(order);
            ClearShoppingBasket();
            return order;
        }
    }
}
