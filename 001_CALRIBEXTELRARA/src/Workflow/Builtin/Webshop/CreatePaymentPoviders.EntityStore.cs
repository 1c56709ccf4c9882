using System;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Sales.Shop;

namespace CALRIBEX.TELRARA.Workflow.Builtin.Webshop
{
    public partial class CreatePaymentPoviders
    {
        partial void Store(Type providerType)
        {
            if (!EntityStore.Query<PaymentProvider>().Any(p => p.Provider == providerType))
            {
                EntityHelper.Save(new PaymentProvider() { Name = providerType.Name, Provider = providerType });
            }
        }
    }
}
