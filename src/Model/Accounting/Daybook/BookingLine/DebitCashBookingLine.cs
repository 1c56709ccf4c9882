using System;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Accounting.Billing;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine
{
    [PersistedEntity()]
    public partial class DebitCashBookingLine : CashBookingLine
    {
        /// <summary>
        /// This property hides CashBookingLine.Daybook with a second persisted property of the same
        /// name.
        /// </summary>
        [PersistedState]
        public virtual CashDaybook Daybook { get; set; }

        [PersistedState]
        [DynamicEnumerator()]
        public virtual OutgoingInvoice Invoice { get; set; }

        public override decimal GetAmount()
        {
            return Invoice.TotalAmount;
        }

        /// <summary>
        /// Records cash received for an outgoing invoice by crediting the debtor account and
        /// debiting the cash ledger account with the gross total.
        /// </summary>
        public override void Flush()
        {
            Invoice.Debitor.Administration.LedgerAccounts.Debitors.WriteCredit("", DateTime.Now, this.BookingDate, this.Description, Invoice.TotalAmount);
            this.Daybook.LedgerAccount.WriteDebit("", DateTime.Now, this.BookingDate, this.Description, Invoice.TotalAmount);

            this.IsProcessed = true;
            EntityHelper.Save(this);
        }
    }
}
