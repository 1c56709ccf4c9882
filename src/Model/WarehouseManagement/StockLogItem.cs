using System;
using CALRIBEX.TELRARA.Model.Sales;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.WarehouseManagement
{
    /// <summary>
    /// One stock movement. Amount is a size; Direction says whether it adds or removes.
    /// </summary>
    [PersistedEntity]
    public class StockLogItem : StorableObject
    {
        [PersistedState]
        public virtual Decimal Amount { get; set; }

        [PersistedState]
        public virtual StockLogItemDirection Direction { get; set; }
    }
}
