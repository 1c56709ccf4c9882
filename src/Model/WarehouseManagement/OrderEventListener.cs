using System.Linq;
using CALRIBEX.TELRARA.Model.Sales.Shop;
using System.Linq.Expressions;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.WarehouseManagement
{
    public class OrderEventListener : EntityEventListener<Order>
    {        
        /// <summary>
        /// Each order line books its amount out of the product's stock.
        /// </summary>
        protected override void OnInsert(Order entity)
        {            
            foreach (var item in entity.Items)
            {
                // Takes the first StockItem whose Owner is the line's product, the one made when
                // that product was inserted.
                var stockItem = EntityStore.Query<StockItem>().Where(i => i.Owner == item.Product).FirstOrDefault();
                stockItem.LogRemove((decimal)item.Amount);
            }            
        }
    }
}
