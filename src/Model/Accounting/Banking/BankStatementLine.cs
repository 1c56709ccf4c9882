/*
 * Persisted single line of a bank statement, holding a RenteDatum date and a back reference to the
 * statement whose Items list contains it.
 */
using System;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking
{
    [PersistedEntity]
    public class BankStatementLine : StorableObject
    {
        [PersistedState]
        public virtual DateTime RenteDatum { get; set; }

        [PersistedState]
        [InverseRelatedProperty("Items")]
        public virtual BankStatement BankStatement { get; set; }
    }
}
