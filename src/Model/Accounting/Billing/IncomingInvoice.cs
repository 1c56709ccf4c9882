using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Accounting.Daybook;
using CALRIBEX.TELRARA.Model.Accounting.LedgerAccount;

namespace CALRIBEX.TELRARA.Model.Accounting.Billing
{
    [PersistedEntity()]
    [ModuleItem("Accounting", SubModuleName = "Billing")]
    public partial class IncomingInvoice : DefaultStorableObject
    {
        [PersistedState()]
        [DynamicEnumerator()]
        public virtual ICreditorExtended Creditor { get; set; }

        [PersistedState()]
        public virtual string InvoiceNumber { get; set; }

        [PersistedState()]
        public virtual decimal Amount { get; set; }

        [PersistedState()]
        [DynamicEnumerator()]
        public virtual PurchaseDaybook PurchaseDaybook { get; set; }

        [PersistedState()]
        [DynamicEnumerator(QueryString="IsBookable == true")]
        public virtual ProfitLossAccount LedgerAccount { get; set; }

        [PersistedState()]
        [DynamicEnumerator()]
        public virtual Vat VatTarrif { get; set; }

        /// <summary>
        /// With no tariff the total is just Amount, so invoices exempt from VAT still total
        /// correctly.
        /// </summary>
        public virtual decimal TotalAmount
        {
            get
            {
                if(this.VatTarrif == null)
                {
                    return this.Amount;
                }
                return (this.Vat + this.Amount);
            }
        }

        /// <summary>
        /// The percentage is applied to Amount. For example, 100 at 9% gives 1 × 9 = 9. With no
        /// tariff the VAT is zero.
        /// </summary>
        public virtual decimal Vat
        {
            get
            {
                if (this.VatTarrif == null)
                {
                    return decimal.Zero;
                }
                return (this.Amount / 100) * this.VatTarrif.Percentage;
            }
        }

        /// <summary>
        /// Requires PurchaseDaybook to be set; each call writes a new booking line, so calling it
        /// twice posts the invoice twice.
        /// </summary>
        [ModelMethod()]
        public virtual void DoBooking()
        {
            this.PurchaseDaybook.WriteInvoice(this);
        }

        /// <summary>
        /// Unlike OutgoingInvoice, nothing here stops the same invoice from being paid twice.
        /// </summary>
        [ModelMethod()]
        public virtual void SetAsPayed([DynamicEnumerator()]Daybook.IPaymentDaybook paymentMethod)
        {
            paymentMethod.WriteInvoice(this);
        }
    }
}
