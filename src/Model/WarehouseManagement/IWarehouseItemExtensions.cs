using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using System.Linq.Expressions;

namespace CALRIBEX.TELRARA.Model.WarehouseManagement
{
    [VirtualEntity]
    public static class IWarehouseItemExtensions
    {
        [VirtualRelatedCollection]
        public static IEnumerable<StockLogItem> GetWarehouseHistory(this IWarehouseItem warehouseItem)
        {
            // An unsaved item has no StockItem yet, so null is returned, not an empty list.
            if (warehouseItem.ID == Guid.Empty)
                return null;

            var item = EntityStore.Query<StockItem>().Where(i => i.Owner == warehouseItem).FirstOrDefault();

            if (item == null)
                return null;

            return item.Items;
        }

        [VirtualModelMethod]
        public static void AddStock(this IWarehouseItem item, decimal amount)
        {
            // The StockItem is made when the warehouse item is inserted; if none exists an
            // exception is thrown and nothing is logged.
            var stockItem = EntityStore.Query<StockItem>().Where(i => i.Owner == item).FirstOrDefault();
            if (stockItem == null)
            {
                throw new ModelException("Product niet beschikbaar in warehouse.");
            }
           
            stockItem.LogAdd(amount);
        }
    }
}
