using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook
{
    [ModuleItem("Accounting")]
    [PersistedEntity()]
    public partial class PurchaseDaybook : Daybook
    {
        /// <summary>
        /// Each line's Daybook points back here, so a booking added through WriteInvoice appears
        /// both in this list and on the line.
        /// </summary>
        [RelatedProperty("Daybook")]
        [PersistedState]
        public virtual IList<BookingLine.PurchaseBookingLine> Bookings { get; set; }

        /// <summary>
        /// Sums only Credit lines; a null list counts as zero rather than failing on a daybook with
        /// no bookings loaded.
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

        /// <summary>
        /// Posts the invoice as one Credit line dated now. The line is saved before Flush, so it
        /// exists even if the ledger writes then throw.
        /// </summary>
        public virtual void WriteInvoice(CALRIBEX.TELRARA.Model.Accounting.Billing.IncomingInvoice invoice)
        {
            BookingLine.PurchaseBookingLine creditLine = new BookingLine.PurchaseBookingLine();
            creditLine.Invoice = invoice;
            creditLine.Type = Accounting.BookingLine.BookingLineType.Credit;
            creditLine.InputDate = DateTime.Now;
            creditLine.BookingDate = DateTime.Now;
            creditLine.Daybook = this;

            EntityHelper.Save(creditLine);

            // Bookings must be non-null here; the null checks in GetCredit and GetDebit do not
            // cover this path.
            this.Bookings.Add(creditLine);
            creditLine.Flush();
        }
    }
}
