/*
 * Starts a transaction for an Order, given notification, redirect and cancel URLs, and returns its
 * TransactionInformation.
 */
using CALRIBEX.TELRARA.Model.Sales.Shop;

namespace CALRIBEX.TELRARA.Model.Sales.Payment.Carrier
{
    public interface IPaymentCarrier
    {
        TransactionInformation StartTransaction(Order order, string notificationurl, string redirectUrl, string cancelUrl);
    }
}
