using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model.Accounting.Billing;
using CALRIBEX.TELRARA.Model.Accounting.Billing.BookingLine;
using CALRIBEX.TELRARA.Model.Accounting.Daybook;
using CALRIBEX.TELRARA.Model.Attribute;
using NHibernate.Linq;

namespace CALRIBEX.TELRARA.Model.Accounting
{
    /// <summary>
    /// Persisted entity that represents an outstanding payment. Note that this item will be deleted when the full amount is billed.
    /// </summary>
    [PersistedEntity, ModuleItem("Accounting")]
    public class PaymentItem : StorableObject
    {
        /// <summary>
        /// Method called after the timer has activated to process booking instances.
        /// </summary>
        [GlobalModelMethod]
        public static void BuildInvoices()
        {
            // Groups the unprocessed items by debitor, so each debitor gets exactly one invoice
            // per run; debitors with no unprocessed items get none.
            var itemsByDebitor = EntityStore
                .Query<PaymentItem>().Where(i => i.IsProcessed == false)
                .GroupBy(i => i.Debitor);

            foreach(var debitorgroup in itemsByDebitor)
            {
                // The billing date is the current local time at the moment of the run.
                OutgoingInvoice invoice = new OutgoingInvoice();
                invoice.BillingDate = System.DateTime.Now;
                invoice.Debitor = debitorgroup.Key;
                invoice.InvoiceLines = new List<OutgoingInvoiceLine>();
                foreach(var item in debitorgroup)
                {
                    // Copies each item onto a line; Amount is the number of units and Price is the
                    // unit price, so 3 units at 10.00 give a line of 30.00 before VAT.
                    OutgoingInvoiceLine line = new OutgoingInvoiceLine();
                    line.SalesDaybook = item.SalesDaybook;
                    line.Amount = item.Amount;
                    line.Description = item.Name;
                    line.Price = item.Price;
                    line.VatTarrif = item.VatTarrif;
                    invoice.InvoiceLines.Add(line);
                }
                EntityHelper.Save(invoice);
                // Items are flagged as processed and saved only after the invoice itself is
                // saved; if the invoice save fails, the items stay unprocessed.
                foreach(var item in debitorgroup)
                {
                    item.IsProcessed = true;
                    EntityHelper.Save(item);
                }
            }
        }
        /// <summary>
        /// Unit price.
        /// </summary>
        [PersistedState]
        public virtual decimal Price { get; set; }

        /// <summary>
        /// Tarrif to be taxed.
        /// </summary>
        [PersistedState]
        public virtual Vat VatTarrif { get; set; }

        /// <summary>
        /// Amount of units.
        /// </summary>
        [PersistedState]
        public virtual decimal Amount { get; set; }

        /// <summary>
        /// True if this item is processed in an outgoing invoice.
        /// </summary>
        [PersistedState]
        public virtual bool IsProcessed { get; set; }

        [PersistedState]
        public virtual string Name { get; set; }

        /// <summary>
        /// Debitor that this line will be billed to.
        /// </summary>
        [PersistedState, DynamicEnumerator]
        public virtual IDebitorExtended Debitor { get; set; }

        /// <summary>
        /// SalesDaybook used for booking.
        /// </summary>
        [PersistedState, DynamicEnumerator]
        public virtual SalesDaybook SalesDaybook { get; set; }
    }
}
