/*
 * Invoice letter contract: ILetter plus invoice lines, VAT amounts per percentage, an invoice
 * number and an expiry in days.
 */
using CALRIBEX.TELRARA.Model.Document;

namespace CALRIBEX.TELRARA.Model.Accounting.Billing
{
    public interface IInvoice : ILetter
    {
        void AddInvoiceLine(string description, decimal amount);
        void AddVAT(int percentage, decimal amount);
        void SetInvoiceNumber(string number);
        void SetExpiration(int amountOfDays);
    }
}
