using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Reporting
{
    /// <summary>
    /// Report displaying the balance of all relevant ledger accounts.
    /// </summary>
    [PersistedEntity, ModuleItem("Accounting", SubModuleName = "Reporting")]
    public class BalanceReport : DefaultStorableObject
    {
    }
}
