using System;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Accounting.Billing;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine
{
    [PersistedEntity()]
    public partial class CreditCashBookingLine : CashBookingLine
    {
        [PersistedState]
        [DynamicEnumerator()]
        public virtual IncomingInvoice Invoice { get; set; }

        public override decimal GetAmount()
        {
            return Invoice.TotalAmount;
        }
        /// <summary>
        /// Pays an incoming invoice in cash by debiting the creditor account and crediting the cash
        /// daybook's ledger account with the gross total.
        /// </summary>
        public override void Flush()
        {
            Invoice.Creditor.Administration.LedgerAccounts.Creditors.WriteDebit("", DateTime.Now, this.BookingDate, this.Description, Invoice.TotalAmount);
            this.Daybook.LedgerAccount.WriteCredit("", DateTime.Now, this.BookingDate, this.Description, Invoice.TotalAmount);

            // Set only once both writes have succeeded.
            this.IsProcessed = true;
            EntityHelper.Save(this);
        }
    }
}
