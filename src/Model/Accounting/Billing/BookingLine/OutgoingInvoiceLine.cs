/*
 * Stores one persisted outgoing invoice line (description, quantity, unit price, VAT tariff and
 * sales daybook) and computes its unrounded line total and VAT amount from those values on every
 * read.
 */
using System;
using CALRIBEX.TELRARA.Model.Accounting.Daybook;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Billing.BookingLine
{
    [PersistedEntity]
    public class OutgoingInvoiceLine : StorableObject
    {
        // Reference to Invoice
        [DynamicEnumerator, PersistedState, InverseRelatedProperty("InvoiceLines")]
        public virtual OutgoingInvoice Invoice { get; set; }

        [PersistedState]
        public virtual string Description { get; set; }

        [PersistedState]
        public virtual decimal Amount { get; set; }

        [PersistedState]
        public virtual decimal Price { get; set; }

        public virtual decimal TotalPrice
        {
            // Line total is unit price times quantity, so 12.50 at 3 gives 37.50; nothing is
            // rounded here.
            get { return Price*Amount; }
        }

        [DynamicEnumerator, PersistedState]
        public virtual Vat VatTarrif { get; set; }

        [DynamicEnumerator, PersistedState]
        public virtual SalesDaybook SalesDaybook { get; set; }

        /// <summary>
        /// VAT is derived from the line total as a percentage, dividing by 100 before multiplying;
        /// for example, 37.50 at 21 percent gives 0.375 × 21 = 7.875, left unrounded.
        /// </summary>
        public virtual decimal Vat
        {
            get
            {
                // A line with no VAT tariff counts as zero VAT, not as an error.
                if (VatTarrif == null)
                    return Decimal.Zero;
                else
                    return (TotalPrice/100)*VatTarrif.Percentage;
            }
        }

        public OutgoingInvoiceLine()
        {
        }

        /// <summary>
        /// Invoice and VatTarrif are left unset here, so Vat reads as zero until a tariff is
        /// assigned.
        /// </summary>
        public OutgoingInvoiceLine(SalesDaybook daybook, decimal price, string description, decimal amount)
        {
            SalesDaybook = daybook;
            Price = price;
            Description = description;
            Amount = amount;
        }
    }
}
