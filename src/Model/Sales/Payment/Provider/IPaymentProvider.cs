/*
 * Starts a payment for an Order with the same URL arguments as IPaymentCarrier.StartTransaction
 * and returns TransactionInformation.
 */
using CALRIBEX.TELRARA.Model.Sales.Payment.Carrier;
using CALRIBEX.TELRARA.Model.Sales.Shop;

namespace CALRIBEX.TELRARA.Model.Sales.Payment.Provider
{
    public interface IPaymentProvider
    {
        TransactionInformation StartPayment(Order order, string notificationurl, string redirectUrl, string cancelUrl);
    }
}
