using CALRIBEX.TELRARA.Model.Accounting;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CMS;
using CALRIBEX.TELRARA.Model.Sales;
using CALRIBEX.TELRARA.Model.WarehouseManagement;

namespace CALRIBEX.TELRARA.Model.ProductManagement
{
	[ModuleItem("ProductManagement")]
	[PersistedEntity]
	[Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](6,6)")]
	public class Product : ProductBase, IProduct, IWebsiteContent
	{
		[GlobalModelMethod]
		public static void AddTestProducts()
		{
			for(int i = 0; i < 200; i++)
			{
				EntityHelper.Save(new Product{Name = "Product " + i, LongTitle = "Product " + i, Description = "", HowItWorks = "", AreasApplied = ""});
			}
		}

		[PersistedState]
		[RelatedProperty("Products")]
		[DynamicEnumerator]
		public virtual Sale Sale { get; set; }

		/// <summary>
		/// PriceSettings must be set before any price or VAT call, since each reads it without a
		/// null check.
		/// </summary>
		public virtual Vat GetVat()
		{
			return PriceSettings.VatTarrif;
		}

		public virtual decimal GetSalesValue()
		{
			return PriceSettings.SalesValue;
		}

		/// <summary>
		/// Returns the sale's discount on the undiscounted base price, not on a price already
		/// lowered by a customer discount.
		/// </summary>
		public virtual decimal GetDiscount()
		{
			if (Sale != null)
			{
				return Sale.Discount.GetDiscount(PriceSettings.Price);
			}

			return decimal.Zero;
		}

		/// <summary>
		/// A customer's own discount, when present, replaces the base price; with no customer or no
		/// discount the base price is returned.
		/// </summary>
		public virtual decimal GetPrice(ICustomer customer)
		{
			if (customer != null)
			{
				var customerDiscount = customer.GetDiscount();
				if (customerDiscount != null)
				{
					return customerDiscount.GetPrice(PriceSettings.Price);
				}

			}

			return PriceSettings.Price;
		}

		/// <summary>
		/// Applies the sale discount on top of the customer price, so the two compound: 10 percent
		/// and then 20 percent on 100.00 gives 90.00 and then 72.00.
		/// </summary>
		public virtual decimal GetFinalPrice(ICustomer customer)
		{
			decimal price = GetPrice(customer);

			if (Sale != null)
			{
				return Sale.Discount.GetPrice(price);
			}

			return GetPrice(customer);
		}

		[PersistedState]
		[PropertyContext("MiniViewContent")]
		public virtual ProductPriceSettings PriceSettings { get; set; }

		[DynamicEnumerator]
		[PersistedState]
		[Required]
		[RelatedProperty("Products")]
		public virtual ProductCategory Category { get; set; }

		public virtual string GetUrlString()
		{
			return Name;
		}

		public virtual ItemPublishSettings PublishSettings { get; set; }
	}
}
