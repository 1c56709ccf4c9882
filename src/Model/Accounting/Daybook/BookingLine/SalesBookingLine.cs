using System;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine
{
    [PersistedEntity()]
    public partial class SalesBookingLine : DaybookBookingLine
    {
        [DynamicEnumerator()]
        [PersistedState]
        [InverseRelatedProperty("Bookings")]
        public virtual SalesDaybook Daybook { get; set; }

        /// <summary>
        /// Only subclasses such as InvoiceBookingLine post or carry an amount.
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
