using System;
using System.Linq;
using CALRIBEX.TELRARA.Model.Sales.Shop;

namespace CALRIBEX.TELRARA.Model.Sales
{
    public class Sorter : ModelSorter
    {
        protected override void Sort()
        {
            // Each SetOrder chain gives the default sort for that entity type, compared from the
            // first key to the last.
            SetOrder<Customer>().ThenBy(i => i.Type).ThenBy(i => i.Gender).ThenBy(i => i.FirstName).ThenBy(i => i.LastName);

            SetOrder<CustomerType>().ThenBy(i => i.Discount).ThenBy(i => i.Code).ThenBy(i => i.Name).ThenBy(i => i.Description);

            // Fully qualified to pick the shop Order rather than any other Order type in scope.
            SetOrder<CALRIBEX.TELRARA.Model.Sales.Shop.Order>().ThenBy(i => i.State).ThenBy(i => i.Customer).ThenBy(i => i.OrderDate).ThenBy(i => i.PaymentMethod).ThenBy(i => i.TransactionID);

            SetOrder<OrderItem>().ThenBy(i => i.Order).ThenBy(i => i.Product).ThenBy(i => i.Amount);

            SetOrder<OrderItemSettings>().ThenBy(i => i.ItemPrice).ThenBy(i => i.Discount).ThenBy(i => i.Vat);
        }
    }
}
