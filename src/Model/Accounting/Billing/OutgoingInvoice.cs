using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Accounting.Billing.BookingLine;
using CALRIBEX.TELRARA.Model.Accounting.Billing.Document;
using System.IO;
using CALRIBEX.TELRARA.Model.Communication.Email;

namespace CALRIBEX.TELRARA.Model.Accounting.Billing
{
    [PersistedEntity()]
    [ModuleItem("Accounting", SubModuleName = "Billing")]
    [AvailableAttachment(1, "Invoices", 1)]
    public partial class OutgoingInvoice : DefaultStorableObject
    {
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
            this.BillingDate = DateTime.Now;
        }

        [PersistedState()]
        [DynamicEnumerator()]
        public virtual IDebitorExtended Debitor { get; set; }

        [PersistedState()]
        public virtual string InvoiceNumber { get; set; }

        /// <summary>
        /// Net total computed from the invoice lines and never stored; with no lines it is zero.
        /// </summary>
        [FormatString("{0:C}")]
        public virtual decimal Amount 
        { 
            get 
            {
                if (this.InvoiceLines == null)
                    return decimal.Zero;

                return this.InvoiceLines.Sum(i => i.TotalPrice);
            } 
        }

        [RelatedProperty("Invoice")]
        [PersistedState()]
        [RemoveFromListMethod(RemoveFromListMethod.Delete)]
        public virtual IList<OutgoingInvoiceLine> InvoiceLines { get; set; }

        [PersistedState()]
        public virtual DateTime BillingDate { get; set; }

        public override string ToString()
        {
            // Throws if Debitor is null.
            return String.Format("{0} ({1}) - {2:C}", Debitor.ToString(), this.BillingDate, TotalAmount);
        }

        [FormatString("{0:C}")]
        public virtual decimal Vat
        {
            get
            {
                if (this.InvoiceLines == null)
                    return decimal.Zero;

                return this.InvoiceLines.Sum(i => i.Vat);
            }
        }

        [FormatString("{0:C}")]
        public virtual decimal TotalAmount
        {
            get
            {
                return (this.Vat + this.Amount);
            }
        }

        [PersistedState()]
        public virtual bool IsSent { get; set; }

        [PersistedState()]
        public virtual bool PaymentReceived { get; set; }

        /// <summary>
        /// Runs when the invoice is first created. It marks the invoice as sent, posts each line to
        /// its sales daybook, and attaches a PDF. InvoiceLines must be non-null here, and every
        /// line needs a VatTarrif.
        /// </summary>
        public override void OnCreating()
        {
            // Set before the PDF and booking work, so a failure later in this method still leaves
            // the flag true on the object.
            this.IsSent = true;

            using (MemoryStream ms = new MemoryStream())
            {
                InvoiceDocument invDoc = new InvoiceDocument();
                Debitor.SetLetterInfo(invDoc);
                invDoc.SetDocumentDate(DateTime.Now);
                invDoc.SetExpiration(14);
                invDoc.SetInvoiceNumber(this.InvoiceNumber);
                invDoc.SetSourceAddressLine1(this.Debitor.Administration.Organisation.AddressLine1);
                invDoc.SetSourceAddressLine2(this.Debitor.Administration.Organisation.AddressLine2);
                invDoc.SetSourceBankAccountNumber("1234567");
                invDoc.SetSourceName(this.Debitor.Administration.Organisation.Name);
                invDoc.SetSourceCocNumber(this.Debitor.Administration.Organisation.COCNumber);
                invDoc.SetSourceVatNumber(this.Debitor.Administration.Organisation.VATNumber);

                // One VAT row per percentage, in ascending order. For example, lines with 21, 9
                // and 21 give two rows, 9 and 21, with the 21% VAT summed. The cast to int drops
                // any fractional percentage.
                foreach (var g in this.InvoiceLines.Select(i => new { Percentage = i.VatTarrif.Percentage, Vat = i.Vat }).GroupBy(i => i.Percentage).OrderBy(i => i.Key))
                {
                    invDoc.AddVAT((int)g.Key, g.Sum(i => i.Vat));
                }

                foreach (OutgoingInvoiceLine invoiceLine in this.InvoiceLines)
                {
                    invDoc.AddInvoiceLine(invoiceLine.Description, invoiceLine.TotalPrice);
                    // Each line is booked separately with its own tariff, dated now rather than
                    // BillingDate.
                    invoiceLine.SalesDaybook.WriteDebit(this.Debitor, DateTime.Now, invoiceLine.TotalPrice, invoiceLine.VatTarrif, invoiceLine.Description);
                }
                // The document must be written into the stream before ToArray, or the attachment
                // would be empty.
                invDoc.Save(ms);

                var pdfDocument = ms.ToArray();

                EntityHelper.AddAttachment(this, "invoice.pdf", "Invoices", pdfDocument);
            }
            
        }

        /// <summary>
        /// The PaymentReceived guard makes repeat calls do nothing, so the payment is booked and
        /// the mail queued once.
        /// </summary>
        [ModelMethod()]
        public virtual void SetAsPayed([DynamicEnumerator()]Daybook.IPaymentDaybook paymentMethod)
        {
            if (!this.PaymentReceived)
            {
                // The flag is set only after WriteInvoice returns, so if the booking throws the
                // invoice stays unpaid and the call can be retried.
                paymentMethod.WriteInvoice(this);

                this.PaymentReceived = true;

                MailQueue.Queue("payments@mail.example", "payments@mail.example", "Uw betaling is ontvangen", "Bedankt voor de betaling", DateTime.Now);
            }
        }
    }
}
