using CALRIBEX.TELRARA.Model.Accounting.LedgerAccount;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.LedgerAccount.BookingLine
{
    /// <summary>
    /// Credit side of a ledger account, optionally tied to a creditor.
    /// </summary>
    [PersistedEntity]
    public class CreditLedgerBookingLine : LedgerBookingLine
    {
        [DynamicEnumerator]
        [PersistedState]
        public virtual ICreditor Creditor
        {
            get;
            set;
        }

        public override string ToString()
        {
            return string.Format("Credit: {0} ({1:C})", BookingNumber, Amount);
        }
    }
}
