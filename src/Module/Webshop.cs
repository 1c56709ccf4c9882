/*
 * Webshop setup. It first pulls in the CRM and ProductManagement modules. It then registers the
 * basket, gift, customer, order and payment provider types, a sales sorter, a payment provider
 * creation script, visitor and customer extensions, and sales title translations. Insert paths
 * follow for product types, then two Order environments split by State, and finally the order
 * claim.
 */
#region

using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.CMS;
using CALRIBEX.TELRARA.Model.ProductManagement;
using CALRIBEX.TELRARA.Model.Sales;
using CALRIBEX.TELRARA.Model.Sales.Shop;
using CALRIBEX.TELRARA.Resources;

#endregion

namespace CALRIBEX.TELRARA.Module
{
	public class Webshop : Model.Module
	{
		protected override void Initialize()
		{
			RegisterModule<CRM>();
			RegisterModule<ProductManagement>();
			RegisterType<ShoppingBasketItem>();
			RegisterType<Gift>();
			RegisterType<Customer>();
			RegisterType<Order>();
			RegisterType<PaymentProvider>();

			// register sorters
			RegisterModelSorter<Model.Sales.Sorter>();

			// Create payment providers
			RegisterImplementScript<Workflow.Builtin.Webshop.CreatePaymentPoviders>();

			// CMS registers the same visitor extension type.
			RegisterVirtualEntity(typeof(ISiteVisitorExtensions));
			RegisterVirtualEntity(typeof(ICustomerExtensions));

			RegisterTitleTranslation<Model.Sales.ModelTranslation>();

			// ProductCategory alone gets two locations, Module_Administration and Module_Webshop;
			// the other insert paths name only Module_Webshop.
			RegisterInsertPath<ProductCategory>("Module_Administration", "Module_Webshop");
			RegisterInsertPath<Product>("Module_Webshop");
			RegisterInsertPath<Sale>("Module_Webshop");
			RegisterInsertPath<Gift>("Module_Webshop");

            // New orders are those whose State equals "Payed", the exact string the filter
            // compares against.
            RegisterVirtualEnvironment<Order>(
                "Order_New", "Module_Webshop", "",
                "library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](6,20)",
                "State == \"Payed\"",
                true);

            // Orders whose State is "Closed" go under Module_Archive, with Module_Webshop as the
            // third argument.
            RegisterVirtualEnvironment<Order>("Order_Completed", "Module_Archive", "Module_Webshop",
                "library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](3,23)",
                "State == \"Closed\"",
                true);

            RegisterClaim<OrderClaim>();
		}
	}
}
