using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.LedgerAccount
{
    /// <summary>
    /// Balance ledger account.
    /// </summary>
    [PersistedEntity, ModuleItem("Accounting")]
    public class TussenRekening : Accounting.LedgerAccount.LedgerAccount
    {
    }
}
