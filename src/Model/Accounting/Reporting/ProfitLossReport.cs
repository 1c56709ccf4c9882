using CALRIBEX.TELRARA.Model.CRM;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Reporting
{
    /// <summary>
    /// Report displaying the profit/loss of all relevant ledger accounts.
    /// </summary>
    [PersistedEntity, ModuleItem("Accounting", SubModuleName = "Reporting")]
    public class ProfitLossReport : DefaultStorableObject
    {
    }
}
