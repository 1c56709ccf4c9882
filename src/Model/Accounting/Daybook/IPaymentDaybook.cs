/*
 * Payment daybook: the IDaybook debit and credit writes plus invoice writes, with one overload for
 * outgoing and one for incoming invoices; it is also an entity with a navigation ID.
 */
using CALRIBEX.TELRARA.Model.Accounting.Billing;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook
{
    using CALRIBEX.TELRARA.Model.Attribute;
    using CALRIBEX.TELRARA.Model.CRM;
    using CALRIBEX.TELRARA.Model.Document;
    using CALRIBEX.TELRARA.Model.Planning;
    using CALRIBEX.TELRARA.Model.Statistics;

    public interface IPaymentDaybook : IDaybook, IEntity, INavigatable
    {
        void WriteInvoice(OutgoingInvoice invoice);
        void WriteInvoice(IncomingInvoice invoice);
    }
}
