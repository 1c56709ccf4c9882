using System;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine
{
    [PersistedEntity()]
    public partial class InvoiceBookingLine : SalesBookingLine
    {
        [PersistedState]
        [DynamicEnumerator()]
        public virtual Vat VatTarrif { get; set; }

        /// <summary>
        /// For example, an amount of 200 at 21% gives 2 × 21 = 42. Throws if VatTarrif is null.
        /// </summary>
        public virtual decimal Vat
        {
            get
            {
                return (this.Amount / 100) * this.VatTarrif.Percentage;
            }
        }

        [PersistedState]
        public virtual decimal Amount { get; set; }

        [PersistedState]
        public virtual IDebitorExtended Debitor { get; set; }

        /// <summary>
        /// Debtor is debited the gross amount, and revenue and VAT are credited the net amount and
        /// the VAT. For example, 200 + 42 = 242 on one side and 200 + 42 on the other.
        /// </summary>
        public override void Flush()
        {
            this.Debitor.Administration.LedgerAccounts.Debitors.WriteDebit("", DateTime.Now, this.BookingDate, this.Description, Amount + Vat);
            this.Daybook.LedgerAccount.WriteCredit("", DateTime.Now, this.BookingDate, this.Description, Amount);
            this.Debitor.Administration.LedgerAccounts.VATIn.WriteCredit("", DateTime.Now, this.BookingDate, this.Description, Vat);

            this.IsProcessed = true;
            EntityHelper.Save(this);
        }

        /// <summary>
        /// The gross amount, so the sales daybook totals include VAT.
        /// </summary>
        public override decimal GetAmount()
        {
            return Amount + Vat;
        }
    }
}
