using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model.Accounting.Billing;
using CALRIBEX.TELRARA.Model.Accounting.BookingLine;
using CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook
{
    /// <summary>
    /// Cash daybook; it books only invoice payments, with no direct ledger entries.
    /// </summary>
    [ModuleItem("Accounting")]
    [PersistedEntity]
    public class CashDaybook : Daybook, IPaymentDaybook
    {
        [DynamicEnumerator]
        [PersistedState]
        public virtual LedgerAccount.BalanceSheetAccount LedgerAccount
        {
            get;
            set;
        }

        /// <summary>
        /// An outgoing invoice gives a debit cash line; its amount comes from GetAmount rather than
        /// a stored Amount.
        /// </summary>
        public virtual void WriteInvoice(OutgoingInvoice invoice)
        {
            var line = new DebitCashBookingLine();
            line.Invoice = invoice;
            line.Type = BookingLineType.Debit;
            line.InputDate = System.DateTime.Now;
            line.BookingDate = System.DateTime.Now;
            line.Daybook = this;            
            // The line is saved, then added to Bookings, then flushed, in the same order as in
            // BankDaybook.
            EntityHelper.Save(line);
            Bookings.Add(line);
            line.Flush();
        }

        /// <summary>
        /// An incoming invoice gives a credit cash line.
        /// </summary>
        public virtual void WriteInvoice(IncomingInvoice invoice)
        {
            var line = new CreditCashBookingLine();
            line.Invoice = invoice;
            line.Type = BookingLineType.Credit;
            line.InputDate = System.DateTime.Now;
            line.BookingDate = System.DateTime.Now;
            line.Daybook = this;
            EntityHelper.Save(line);
            Bookings.Add(line);
            line.Flush();
        }

        /// <summary>
        /// A cash daybook takes no direct ledger entries (see the class summary).
        /// </summary>
        public virtual void WriteCredit(LedgerAccount.LedgerAccount ledgerAccount, string description, decimal amount)
        {
            throw new System.NotSupportedException();
        }

        public virtual void WriteDebit(LedgerAccount.LedgerAccount ledgerAccount, string description, decimal amount)
        {
            throw new System.NotSupportedException();
        }

        [RelatedProperty("Daybook")]
        [PersistedState]
        public virtual IList<CashBookingLine> Bookings
        {
            get;
            set;
        }

        /// <summary>
        /// Totals are split by Type, and a null collection yields zero.
        /// </summary>
        protected override decimal GetCredit()
        {
            if (Bookings == null)
            {
                return 0;
            }
            return Bookings.Where(i => i.Type == BookingLineType.Credit).Sum(i => i.GetAmount());
        }

        protected override decimal GetDebit()
        {
            if (Bookings == null)
            {
                return 0;
            }
            return Bookings.Where(i => i.Type == BookingLineType.Debit).Sum(i => i.GetAmount());
        }
    }
}
