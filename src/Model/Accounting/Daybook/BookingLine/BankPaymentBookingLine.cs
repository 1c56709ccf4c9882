using System;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Accounting.BookingLine;
using CALRIBEX.TELRARA.Model.Accounting.LedgerAccount;
using CALRIBEX.TELRARA.Model.Accounting.Billing;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine
{
    [PersistedEntity()]
    public partial class BankPaymentBookingLine : BankBookingLine
    {
        [PersistedState]
        public virtual LedgerAccount.LedgerAccount LedgerAccount { get; set; }

        [PersistedState]
        public virtual decimal Amount { get; set; }

        /// <summary>
        /// The amount is entered directly rather than taken from an invoice.
        /// </summary>
        public override decimal GetAmount()
        {
            return Amount;
        }

        /// <summary>
        /// A credit line moves the amount out of the bank account, credited, into the chosen ledger
        /// account, debited; a debit line the other way round. Both writes use the same figure, so
        /// they balance.
        /// </summary>
        public override void Flush()
        {
            if (this.Type == BookingLineType.Debit)
            {
                this.Daybook.LedgerAccount.WriteDebit("", DateTime.Now, this.BookingDate, this.Description, Amount);
                this.LedgerAccount.WriteCredit("", DateTime.Now, this.BookingDate, this.Description, Amount);
            }
            else
            {
                this.Daybook.LedgerAccount.WriteCredit("", DateTime.Now, this.BookingDate, this.Description, Amount);
                this.LedgerAccount.WriteDebit("", DateTime.Now, this.BookingDate, this.Description, Amount);
            }

            this.IsProcessed = true;
            EntityHelper.Save(this);
        }
    }
}
