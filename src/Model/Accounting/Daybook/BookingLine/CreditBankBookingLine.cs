using System;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Accounting.Billing;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine
{
    [PersistedEntity()]
    public partial class CreditBankBookingLine : BankBookingLine
    {
        [PersistedState]
        [DynamicEnumerator()]
        public virtual IncomingInvoice Invoice { get; set; }

        /// <summary>
        /// Throws if Invoice is null; the amount is the invoice's gross total including VAT.
        /// </summary>
        public override decimal GetAmount()
        {
            return Invoice.TotalAmount;
        }

        /// <summary>
        /// Settles an incoming invoice by debiting the creditor's account and crediting the bank
        /// daybook's ledger account with the same gross total, so both sides balance.
        /// </summary>
        public override void Flush()
        {
            Invoice.Creditor.Administration.LedgerAccounts.Creditors.WriteDebit("", DateTime.Now, this.BookingDate, this.Description, Invoice.TotalAmount);
            this.Daybook.LedgerAccount.WriteCredit("", DateTime.Now, this.BookingDate, this.Description, Invoice.TotalAmount);

            // Marked processed and saved only after both ledger writes succeed.
            this.IsProcessed = true;
            EntityHelper.Save(this);
        }
    }
}
