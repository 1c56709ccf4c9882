/*
 * State of a shop order; New is 0 and the default.
 */
namespace CALRIBEX.TELRARA.Model.Sales.Shop
{
    public enum OrderState
    {
        New,
        Cancelled,
        StartPayment,
        Payed,
        PaymentFailed,
        ForDelivery,
        Closed
    }
}
