using System;

namespace CALRIBEX.TELRARA.Model.Sales.Payment
{
    /// <summary>
    /// What a payment provider answers when a payment starts: its transaction id and the address the
    /// customer is sent to.
    /// </summary>
    public class TransactionInformation
    {
        public string ID { get; set; }

        public Uri Uri { get; set; }
    }
}
