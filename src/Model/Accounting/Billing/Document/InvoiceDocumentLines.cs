namespace CALRIBEX.TELRARA.Model.Accounting.Billing.Document
{
    public class InvoiceLine
    {
        public string Description { get; set; }
        public decimal Amount { get; set; }
    }

    public class VatLine
    {
        /// <summary>
        /// Whole percents only; a fractional rate cannot be held.
        /// </summary>
        public int Percentage { get; set; }
        public decimal Amount { get; set; }
    }
}
