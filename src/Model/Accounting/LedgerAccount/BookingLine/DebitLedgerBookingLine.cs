using CALRIBEX.TELRARA.Model.Accounting.LedgerAccount;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.LedgerAccount.BookingLine
{
    /// <summary>
    /// Debit side of a ledger account, optionally tied to a debitor; LedgerAccount.Debit sums lines
    /// of this type.
    /// </summary>
    [PersistedEntity]
    public class DebitLedgerBookingLine : LedgerBookingLine
    {
        [DynamicEnumerator]
        [PersistedState]
        public virtual IDebitor Debitor
        {
            get;
            set;
        }

        public override string ToString()
        {
            return string.Format("Debet: {0} ({1:C})", BookingNumber, Amount);
        }
    }
}
