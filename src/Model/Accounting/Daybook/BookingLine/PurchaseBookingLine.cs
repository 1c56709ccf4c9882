using System;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Accounting.Billing;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine
{
    [PersistedEntity()]
    public partial class PurchaseBookingLine : DaybookBookingLine
    {
        [PersistedState]
        [DynamicEnumerator()]
        public virtual IncomingInvoice Invoice { get; set; }

        /// <summary>
        /// The gross total; it throws if Invoice is null.
        /// </summary>
        public override decimal GetAmount()
        {
            return Invoice.TotalAmount;
        }

        [PersistedState]
        public virtual PurchaseDaybook Daybook { get; set; }

        /// <summary>
        /// The creditor is credited the gross amount, and the expense account and input VAT are
        /// debited the net amount and the VAT, so the entry balances.
        /// </summary>
        public override void Flush()
        {
            DateTime transactionDate = DateTime.Now;
            Invoice.Creditor.Administration.LedgerAccounts.Creditors.WriteCredit("", DateTime.Now, transactionDate, this.Description, Invoice.TotalAmount);
            Invoice.LedgerAccount.WriteDebit("", DateTime.Now, transactionDate, this.Description, Invoice.Amount);
            Invoice.Creditor.Administration.LedgerAccounts.VATOut.WriteDebit("", DateTime.Now, transactionDate, this.Description, Invoice.Vat);

            this.IsProcessed = true;
            EntityHelper.Save(this);
        }
    }
}
