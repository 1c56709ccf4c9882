using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model.Accounting.Banking;
using CALRIBEX.TELRARA.Model.Accounting.Billing;
using CALRIBEX.TELRARA.Model.Accounting.BookingLine;
using CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine;
using CALRIBEX.TELRARA.Model.Accounting.LedgerAccount;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook
{
    /// <summary>
    /// Daybook for a bank account; it books invoice payments and direct ledger entries as bank
    /// booking lines.
    /// </summary>
    [ModuleItem("Accounting")]
    [PersistedEntity]
    public class BankDaybook : Daybook, IPaymentDaybook
    {
        [PersistedState]
        [DynamicEnumerator]
        public virtual BalanceSheetAccount LedgerAccount
        {
            get;
            set;
        }

        [RelatedProperty("Daybook")]
        [PersistedState]
        [DynamicEnumerator]
        public virtual BankAccount Bankaccount
        {
            get;
            set;
        }

        /// <summary>
        /// Payment of an outgoing invoice is a debit. No amount is set here, so the total relies on
        /// GetAmount of the line.
        /// </summary>
        public virtual void WriteInvoice(OutgoingInvoice invoice)
        {
            var line = new DebitBankBookingLine();
            line.Invoice = invoice;
            line.Type = BookingLineType.Debit;
            line.InputDate = System.DateTime.Now;
            line.BookingDate = System.DateTime.Now;
            line.Daybook = this;
            // The line is saved before it is added to Bookings and flushed; keep this order when
            // adding new write methods.
            EntityHelper.Save(line);
            Bookings.Add(line);
            line.Flush();
        }

        /// <summary>
        /// Payment of an incoming invoice is booked as a credit line.
        /// </summary>
        public virtual void WriteInvoice(IncomingInvoice invoice)
        {
            var line = new CreditBankBookingLine();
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
        /// Direct credit against a ledger account. The line carries its own amount and description
        /// and writes nothing to the ledger account's Bookings.
        /// </summary>
        public virtual void WriteCredit(LedgerAccount.LedgerAccount ledgerAccount, string description, decimal amount)
        {
            var line = new BankPaymentBookingLine();
            line.LedgerAccount = ledgerAccount;
            line.Type = BookingLineType.Credit;
            line.InputDate = System.DateTime.Now;
            line.BookingDate = System.DateTime.Now;
            line.Amount = amount;
            line.Description = description;
            line.Daybook = this;
            EntityHelper.Save(line);
            Bookings.Add(line);
            line.Flush();
        }

        /// <summary>
        /// Direct debit against a ledger account, the counterpart of WriteCredit, with the same
        /// rules.
        /// </summary>
        public virtual void WriteDebit(LedgerAccount.LedgerAccount ledgerAccount, string description, decimal amount)
        {
            var line = new BankPaymentBookingLine();
            line.LedgerAccount = ledgerAccount;
            line.Type = BookingLineType.Debit;
            line.InputDate = System.DateTime.Now;
            line.BookingDate = System.DateTime.Now;
            line.Amount = amount;
            line.Description = description;
            line.Daybook = this;
            EntityHelper.Save(line);
            Bookings.Add(line);
            line.Flush();
        }

        [RelatedProperty("Daybook")]
        [PersistedState]
        public virtual IList<BankBookingLine> Bookings
        {
            get;
            set;
        }

        [PersistedState]
        [RelatedProperty("Daybook")]
        public virtual IList<BankStatement> BankStatements
        {
            get;
            set;
        }

        /// <summary>
        /// Daybook totals split on Type rather than on the line class, so Type must match the side
        /// the line was written for.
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
