using CALRIBEX.TELRARA.Model.CRM;
using CALRIBEX.TELRARA.Model.Attribute;
using NHibernate.Linq;
using System.Linq;

namespace CALRIBEX.TELRARA.Model.Accounting.LedgerAccount
{
    /// <summary>
    /// Represents the debitor ledger balance.
    /// </summary>
    [PersistedEntity]
    public class DebitorLedgerAccount : BalanceSheetAccount
    {
        /// <summary>
        /// Queries IDebitorExtended and returns the result as IDebitor.
        /// </summary>
        public virtual IQueryable<IDebitor> Debitors
        {
            get
            {
                // Lists every extended debitor in the store; the result is not filtered to this
                // ledger account.
                return EntityStore.Query<IDebitorExtended>().Select(i => i);
            }
        }
    }
}
