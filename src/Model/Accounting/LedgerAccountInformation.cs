using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Accounting.LedgerAccount;
using NHibernate;

namespace CALRIBEX.TELRARA.Model.Accounting
{
    /// <summary>
    /// A collection of relevant balance ledgers.
    /// </summary>
    public class LedgerAccountInformation
    {
        /// <summary>
        /// Relevant Creditor ledger account.
        /// </summary>
        [PersistedState, DynamicEnumerator]
        public virtual CreditorLedgerAccount Creditors { get; set; }

        /// <summary>
        /// Relevant Debitor ledger accounts.
        /// </summary>
        [PersistedState, DynamicEnumerator]
        public virtual DebitorLedgerAccount Debitors { get; set; }

        /// <summary>
        /// Relevant Vat in ledger account.
        /// </summary>
        [PersistedState, DynamicEnumerator]
        public virtual BalanceSheetAccount VATIn { get; set; }

        /// <summary>
        /// Relevant Vat uit ledger account.
        /// </summary>
        [PersistedState, DynamicEnumerator]
        public virtual BalanceSheetAccount VATOut { get; set; }

        /// <summary>
        /// Relevant Vat r/c ledger account.
        /// </summary>
        [PersistedState, DynamicEnumerator]
        public virtual TussenRekening VATRC { get; set; }
    }
}
