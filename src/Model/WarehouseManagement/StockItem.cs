using System;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Workflow;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.WarehouseManagement
{
    [ModuleItem("WarehouseManagement")]
    [PersistedEntity]
    [AvailablePermission(AuthorizationLevel.Select | AuthorizationLevel.Execute)]
    public class StockItem : StorableObject
    {
        [ModelMethod]
        public virtual void LogAdd(decimal amount)
        {
            StockLogItem log = new StockLogItem();
            log.Amount = amount;
            log.Direction = StockLogItemDirection.In;
            this.Items.Add(log);
            this.AvailableAmount = this.AvailableAmount + amount;
            EntityHelper.Save(this);
        }

        [ModelMethod]
        public virtual void LogRemove(decimal amount)
        {
            StockLogItem log = new StockLogItem();
            log.Amount = amount;
            log.Direction = StockLogItemDirection.Out;
            this.Items.Add(log);
            this.AvailableAmount = this.AvailableAmount - amount;
            EntityHelper.Save(this);
        }

        [PersistedState]
        public virtual Decimal AvailableAmount { get; set; }

        [PersistedState]
        public virtual System.Collections.Generic.IList<StockLogItem> Items { get; set; }

        [DynamicEnumerator]
        [PersistedState]
        public virtual IWarehouseItem Owner { get; set; }

        public override string ToString()
        {
            return string.Format("{0}, {1} beschikbaar.", this.Owner, this.AvailableAmount); 
        }
    }
}
