using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Sales.Shop;
using CALRIBEX.TELRARA.Model.ProductManagement;

namespace CALRIBEX.TELRARA.Model.Sales
{
    [VirtualEntity]
    public static class ICustomerExtensions
    {
        [VirtualRelatedItem]
        [InsertPath]
        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](5,7)")]
        public static ShoppingBasket GetShoppingBasket(this ICustomer customer)
        {
            // Null or unsaved customers get no basket, so nothing is created for a customer that
            // has no ID yet.
            if (customer == null || customer.ID == Guid.Empty) return null;

            // The first basket found is reused; one is created and saved eagerly only when none
            // exists, so reading this property can write.
            var basket = EntityStore.Query<ShoppingBasket>().Where(i => i.Customer == customer).FirstOrDefault();
            if (basket == null)
            {
                basket = new ShoppingBasket();
                basket.Customer = customer;
                EntityHelper.SaveEager(basket);
            }
            return basket;
        }

        [VirtualRelatedCollection]
        [InsertPath("InsertPath_History")]
        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](2,25)")]
        public static IQueryable<Order> GetOrderHistory(this ICustomer customer)
        {
            if (customer == null || customer.ID == Guid.Empty) return null;

            // Returns a deferred query; callers that enumerate it twice hit the store twice.
            return EntityStore.Query<Order>().Where(i => i.Customer == customer);
        }

        [VirtualRelatedCollection]
        [InsertPath("InsertPath_History")]
        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](2,25)")]
        public static IEnumerable<IProduct> GetBoughtProducts(this ICustomer customer)
        {
            if (customer == null || customer.ID == Guid.Empty) return null;

            // Materialises before projecting so Distinct runs in memory over products from every
            // order, whatever its state.
            return EntityStore.Query<OrderItem>().Where(i => i.Order.Customer == customer).ToList().Select(i => i.Product).Distinct();
        }
    }
}
