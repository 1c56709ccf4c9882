using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model.Accounting;
using CALRIBEX.TELRARA.Model.Document;
using CALRIBEX.TELRARA.Processing.Document;
using CALRIBEX.TELRARA.Processing.Document.Controls;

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

            /// <summary>
            /// One page: the sender (right), the receiver, the invoice number and dates, a table
            /// of the lines, then subtotal, one row per VAT rate and the total.
            /// </summary>
            protected override void Render(CALRIBEX.TELRARA.Processing.Document.Document document)
            {
                DocumentPage page = document.AddPage();

                foreach (string text in new[] { _sourceName, _sourceAddressLine1, _sourceAddressLine2, "KvK: " + _sourceCocNumber, "BTW: " + _sourceTaxNumber, "Rekening: " + _sourceBankNumber })
                {
                    TextBlock source = new TextBlock(text);
                    source.Style.SetHorizontalAlign(HorizontalAlign.Right);
                    page.Controls.Add(source);
                }
                foreach (string text in new[] { _name, _addressLine1, _addressLine2 })
                {
                    page.Controls.Add(new TextBlock(text));
                }

                TextBlock title = new TextBlock(string.Format("Factuur {0}", _invoiceNumber));
                title.Style.Font.SetSize(16);
                page.Controls.Add(title);
                page.Controls.Add(new TextBlock(string.Format("Factuurdatum: {0:d}", _invoiceDate)));
                page.Controls.Add(new TextBlock(string.Format("Vervaldatum: {0:d}", _invoiceDate.AddDays(_expiration))));

                Table table = new Table();
                table.Header.AddHeader("Omschrijving");
                table.Header.AddHeader("Bedrag");
                foreach (InvoiceLine line in _lines)
                {
                    AddAmountRow(table, line.Description, line.Amount);
                }
                AddAmountRow(table, "Subtotaal", TotalAmount);
                foreach (VatLine vatLine in _vatLines)
                {
                    AddAmountRow(table, string.Format("BTW {0}%", vatLine.Percentage), vatLine.Amount);
                }
                AddAmountRow(table, "Totaal", TotalAmount + VAT);
                page.Controls.Add(table);
            }

            private static void AddAmountRow(Table table, string description, decimal amount)
            {
                TableRow row = table.AddRow();
                row.AddCell(description);
                row.AddCell(string.Format("{0:C}", amount));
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
