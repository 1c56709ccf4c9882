// Stand-in for an online payment provider (an IPaymentProvider, Model/Sales/Payment/Provider, that
// Order.DoPayment starts a payment with), which can't be had here. Like a provider it starts a
// transaction and sends the customer back; its answer is "unpaid" unless the test's own call says
// otherwise (Pay before StartPayment, or Pay(id) afterwards). Compiled into the example application
// (the site's bin), whose start stores its PaymentProvider record; the tests reach it there.
using System;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Sales.Payment;
using CALRIBEX.TELRARA.Model.Sales.Payment.Provider;
using CALRIBEX.TELRARA.Model.Sales.Shop;

namespace CALRIBEX.TELRARA.Stubs
{
    public class PaymentProvider : IPaymentProvider
    {
        private static readonly Dictionary<string, bool> Transactions = new Dictionary<string, bool>();
        private static bool _payNext;

        /// <summary>
        /// The next payment started is paid.
        /// </summary>
        public static void Pay()
        {
            _payNext = true;
        }

        public static void Pay(string transactionId)
        {
            Transactions[transactionId] = true;
        }

        public static string GetStatus(string transactionId)
        {
            bool paid;
            return Transactions.TryGetValue(transactionId, out paid) && paid ? "paid" : "unpaid";
        }

        /// <summary>
        /// A paid transaction sends the customer to redirectUrl, an unpaid one to cancelUrl, each
        /// with ?transaction={id}&amp;status={status}.
        /// </summary>
        public TransactionInformation StartPayment(Order order, string notificationurl, string redirectUrl, string cancelUrl)
        {
            string id = "stand-in-" + Guid.NewGuid().ToString("N");
            Transactions[id] = _payNext;
            _payNext = false;
            string status = GetStatus(id);
            return new TransactionInformation { ID = id, Uri = new Uri((status == "paid" ? redirectUrl : cancelUrl) + "?transaction=" + id + "&status=" + status) };
        }
    }
}
