using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model.Accounting;
using CALRIBEX.TELRARA.Model.Document;
using CALRIBEX.TELRARA.Processing.Document;

namespace CALRIBEX.TELRARA.Model.Accounting.Billing.Document
{
    /// <summary>
    /// Invoice kept as a letter; the lists and fields below hold its data, and each setter
    /// overwrites its field, so the last call wins.
    /// </summary>
    public class InvoiceDocument : Letter, IInvoice
    {

        #region Public properties

            public decimal TotalAmount
            {
                get
                {
                    // Excludes VAT and gives 0 when no lines exist; it is summed again on every
                    // read.
                    return _lines.Sum(i => i.Amount);
                }
            }

            public decimal VAT
            {
                get
                {
                    // Sums the caller-supplied amounts only; the percentage is not used. Example:
                    // AddVAT(21, 21m) then AddVAT(9, 4.5m) gives 25.5.
                    return _vatLines.Sum(i => i.Amount);
                }
            }

        #endregion

        #region Implemented or overridded methods

            protected override void Render(CALRIBEX.TELRARA.Processing.Document.Document document)
            {  
            }

        #endregion

        #region Public methods

        public void AddInvoiceLine(string description, decimal amount)
        {
            InvoiceLine l = new InvoiceLine();
            l.Description = description;
            l.Amount = amount;
            // Each call appends a separate line, with no merging of duplicates and no check on the
            // amount, so a negative amount lowers TotalAmount.
            _lines.Add(l);
        }
        public void SetSourceAddressLine1(string value)
        {
            _sourceAddressLine1 = value;
        }
        public void SetSourceAddressLine2(string value)
        {
            _sourceAddressLine2 = value;
        }
        public void SetSourceBankAccountNumber(string value)
        {
            _sourceBankNumber = value;
        }
        public void SetSourceName(string value)
        {
            _sourceName = value;
        }
        public void SetSourceCocNumber(string value)
        {
            _sourceCocNumber = value;
        }
        public void SetSourceVatNumber(string value)
        {
            _sourceTaxNumber = value;
        }
        public void SetAddressLine1(string value)
        {
            _addressLine1 = value;
        }
        public void SetAddressLine2(string value)
        {
            _addressLine2 = value;
        }
        public void SetName(string value)
        {
            _name = value;
        }
        public virtual void AddVAT(int percentage, decimal amount)
        {
            VatLine vl = new VatLine();
            vl.Percentage = percentage;
            vl.Amount = amount;
            // A repeated percentage adds another line rather than merging into the existing one.
            _vatLines.Add(vl);
        }
        public virtual void SetInvoiceNumber(string number)
        {
            _invoiceNumber = number;   
        }
        public virtual void SetExpiration(int amountOfDays)
        {
            // Stored as a count of days, not as a date.
            _expiration = amountOfDays;
        }
        public void SetDocumentDate(DateTime date)
        {
            _invoiceDate = date;
        }
        #endregion
        #region Instance variables

            List<InvoiceLine> _lines = new List<InvoiceLine>();
            List<VatLine> _vatLines = new List<VatLine>();

            string _name;
            string _sourceBankNumber;
            string _sourceName;
            string _sourceAddressLine1;
            string _sourceAddressLine2;
            string _sourceCocNumber;
            string _sourceTaxNumber;
            string _addressLine1;
            string _addressLine2; 
            DateTime _invoiceDate;
            string _invoiceNumber;
            int _expiration;

        #endregion

    }
}
