using CALRIBEX.TELRARA.Model.Sales.Shop;
using System.Linq.Expressions;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.WarehouseManagement
{
    public class IWarehouseItemEventListener : EntityEventListener<IWarehouseItem>
    {        
        /// <summary>
        /// Every new warehouse item gets one StockItem. AddStock and order handling look it up by
        /// Owner and depend on it existing.
        /// </summary>
        protected override void OnInsert(IWarehouseItem entity)
        {
            EntityHelper.Save(new StockItem()
            {
                Owner = entity
            });
        }
    }
}
