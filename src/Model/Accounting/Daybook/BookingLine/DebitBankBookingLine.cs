using System;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Accounting.Billing;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine
{
    [PersistedEntity()]
    public partial class DebitBankBookingLine : BankBookingLine
    {
        [PersistedState]
        [DynamicEnumerator()]
        public virtual OutgoingInvoice Invoice { get; set; }

        public override decimal GetAmount()
        {
            return Invoice.TotalAmount;
        }

        /// <summary>
        /// Records an outgoing invoice paid into the bank by crediting the debtor account and
        /// debiting the bank daybook's ledger account with the gross total.
        /// </summary>
        public override void Flush()
        {
            Invoice.Debitor.Administration.LedgerAccounts.Debitors.WriteCredit("", DateTime.Now, this.BookingDate, this.Description, Invoice.TotalAmount);
            this.Daybook.LedgerAccount.WriteDebit("", DateTime.Now, this.BookingDate, this.Description, Invoice.TotalAmount);

            // Set only after both ledger writes complete.
            this.IsProcessed = true;
            EntityHelper.Save(this);
        }
    }
}
