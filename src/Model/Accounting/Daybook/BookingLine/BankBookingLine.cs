using System;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Accounting.Billing;
using CALRIBEX.TELRARA.Model.Accounting.LedgerAccount;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine
{
    [PersistedEntity()]
    [KnownEntity(typeof(DebitBankBookingLine))]
    [KnownEntity(typeof(CreditBankBookingLine))]
    [KnownEntity(typeof(BankPaymentBookingLine))]
    public partial class BankBookingLine : DaybookBookingLine
    {
        /// <summary>
        /// The inverse side of BankDaybook.Bookings.
        /// </summary>
        [InverseRelatedProperty("Bookings")]
        [PersistedState]
        public virtual BankDaybook Daybook { get; set; }

        /// <summary>
        /// The base bank line posts nothing itself; only the debit, credit and payment subclasses
        /// can be flushed or summed.
        /// </summary>
        public override void Flush()
        {
            throw new NotSupportedException();
        }

        public override decimal GetAmount()
        {
            throw new NotSupportedException();
        }
    }
}
