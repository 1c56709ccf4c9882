using System;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Accounting.Billing;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine
{
    [PersistedEntity()]
    [KnownEntity(typeof(DebitCashBookingLine))]
    [KnownEntity(typeof(CreditCashBookingLine))]
    public partial class CashBookingLine : DaybookBookingLine
    {
        /// <summary>
        /// Unlike the bank line, no inverse relation is declared here.
        /// </summary>
        [PersistedState]
        public virtual CashDaybook Daybook { get; set; }

        /// <summary>
        /// Only DebitCashBookingLine and CreditCashBookingLine can be flushed or summed.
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
