/*
 * Persisted bank account that links an account number, its bank and a bank daybook; its statements
 * are not stored on it but are queried through that daybook.
 */
using System.Linq;
using CALRIBEX.TELRARA.Model.Accounting.Daybook;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking
{
    [PersistedEntity]
    [ModuleItem("Accounting", SubModuleName = "Banking")]
    public class BankAccount : DefaultStorableObject
    {
        [PersistedState]
        public virtual string Number { get; set; }

        [PersistedState]
        [DynamicEnumerator]
        public virtual Bank Bank { get; set; }

        public virtual IQueryable<BankStatement> BankStatements
        {
            get
            {
                // Builds a fresh query on each read, matching statements whose daybook points back
                // to this account, so it yields nothing while no daybook refers here.
                return EntityStore.Query<BankStatement>().Where(i => i.Daybook.Bankaccount == this);
            }
        }

        [PersistedState]
        [DynamicEnumerator]
        [InverseRelatedProperty("Bankaccount")]
        public virtual BankDaybook Daybook { get; set; }

        public override string ToString()
        {
            return string.Format("{0} ({1})", Number, Bank);
        }
    }
}
