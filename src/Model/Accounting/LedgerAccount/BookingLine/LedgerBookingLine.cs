using CALRIBEX.TELRARA.Model.Accounting.BookingLine;
using CALRIBEX.TELRARA.Model.Accounting.LedgerAccount;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.LedgerAccount.BookingLine
{
    /// <summary>
    /// Base ledger line; its LedgerAccount is the inverse of LedgerAccount.Bookings.
    /// </summary>
    [PersistedEntity]
    public class LedgerBookingLine : global::CALRIBEX.TELRARA.Model.Accounting.BookingLine.BookingLine
    {
        [InverseRelatedProperty("Bookings")]
        [PersistedState]
        [DynamicEnumerator]
        public virtual LedgerAccount LedgerAccount
        {
            get;
            set;
        }
    }
}
