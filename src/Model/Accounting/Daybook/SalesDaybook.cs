using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Accounting.LedgerAccount;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook
{
    [PersistedEntity()]
    [ModuleItem("Accounting")]
    public partial class SalesDaybook : Daybook
    {
        [DynamicEnumerator()]
        [PersistedState]
        public virtual ProfitLossAccount LedgerAccount { get;set;}

        [PersistedState]
        [RelatedProperty("Daybook")]
        public virtual IList<BookingLine.SalesBookingLine> Bookings { get; set; }

        /// <summary>
        /// Although named WriteDebit, the line is typed Credit, so it counts toward GetCredit and
        /// never GetDebit.
        /// </summary>
        [ModelMethod]
        public virtual void WriteDebit([DynamicEnumerator]IDebitorExtended debitor, DateTime bookingDate, decimal amount, [DynamicEnumerator]Vat vat, string description)
        {
            // The line carries the net amount and VAT tariff; the VAT is worked out on the line
            // when it is flushed.
            BookingLine.InvoiceBookingLine bookingLine = new BookingLine.InvoiceBookingLine();
            bookingLine.Debitor = debitor;
            bookingLine.Amount = amount;
            bookingLine.VatTarrif = vat;
            bookingLine.Description = description;
            bookingLine.Type = Accounting.BookingLine.BookingLineType.Credit;
            bookingLine.InputDate = DateTime.Now;
            bookingLine.BookingDate = bookingDate;
            bookingLine.Daybook = this;

            // Saved before being added and flushed, so the line is stored unprocessed if the
            // ledger writes fail.
            EntityHelper.Save(bookingLine);

            Bookings.Add(bookingLine);
            bookingLine.Flush();
        }

        /// <summary>
        /// A null Bookings list gives zero. Each line adds its amount including VAT, as
        /// InvoiceBookingLine.GetAmount returns.
        /// </summary>
        protected override decimal GetCredit()
        {
            if (Bookings == null)
                return decimal.Zero;

            return Bookings.Where(i => i.Type == Accounting.BookingLine.BookingLineType.Credit).Sum(i => i.GetAmount());
        }
        protected override decimal GetDebit()
        {
            if (Bookings == null)
                return decimal.Zero;

            return Bookings.Where(i => i.Type == Accounting.BookingLine.BookingLineType.Debit).Sum(i => i.GetAmount());
        }
    }
    
}
