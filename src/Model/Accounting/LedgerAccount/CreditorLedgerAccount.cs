using CALRIBEX.TELRARA.Model.CRM;
using CALRIBEX.TELRARA.Model.Attribute;
using NHibernate.Linq;
using System.Linq;

namespace CALRIBEX.TELRARA.Model.Accounting.LedgerAccount
{
    /// <summary>
    /// Represents the creditor ledger balance.
    /// </summary>
    [PersistedEntity]
    public class CreditorLedgerAccount : BalanceSheetAccount
    {
        /// <summary>
        /// Queries ICreditorExtended and returns the result as ICreditor.
        /// </summary>
        public virtual IQueryable<ICreditor> Creditors
        {
            get
            {
                // Lists every extended creditor in the store; the result is not filtered to this
                // ledger account.
                return EntityStore.Query<ICreditorExtended>().Select(i => i);
            }
        }
    }
}
