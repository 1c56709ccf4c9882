/*
 * Customer contract: a navigable entity that writes its details into an IPayment and supplies its
 * Discount.
 */
using CALRIBEX.TELRARA.Model.Accounting;
using CALRIBEX.TELRARA.Model.Document;
using CALRIBEX.TELRARA.Model.ProductManagement;
using CALRIBEX.TELRARA.Model.Sales.Payment;

namespace CALRIBEX.TELRARA.Model.Sales
{
    public interface ICustomer : IEntity, INavigatable
    {
        void SetPaymentDetails(IPayment payment);
        Discount GetDiscount();
    }
}
