/*
 * Daybook contract: writes debit or credit entries, each with a ledger account, a description and
 * an amount.
 */
using CALRIBEX.TELRARA.Model.Accounting.LedgerAccount;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook
{
    public interface IDaybook
    {
        void WriteCredit(LedgerAccount.LedgerAccount ledgerAccount, string description, decimal amount);
        void WriteDebit(LedgerAccount.LedgerAccount ledgerAccount, string description, decimal amount);
    }
}
