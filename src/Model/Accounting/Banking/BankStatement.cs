/*
 * Persisted bank statement that belongs to one bank daybook and owns its lines; the attributes
 * pair Items with each line's BankStatement property.
 */
using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Accounting.Daybook;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking
{
    [PersistedEntity]
    [ModuleItem("Accounting", SubModuleName = "Banking")]
    public class BankStatement : StorableObject
    {
        [PersistedState]
        [DynamicEnumerator]
        [InverseRelatedProperty("BankStatements")]
        public virtual BankDaybook Daybook { get; set; }

        [PersistedState]
        [RelatedProperty("BankStatement")]
        [RemoveFromListMethod(RemoveFromListMethod.Delete)]
        public virtual IList<BankStatementLine> Items { get; set; }
    }
}
