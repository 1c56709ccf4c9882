using CALRIBEX.TELRARA.Model.Accounting;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.ProductManagement;

namespace CALRIBEX.TELRARA.Model.ProductManagement
{
	/// <summary>
	/// Price is the base that all discounts work from; SalesValue is kept apart and shown as
	/// currency.
	/// </summary>
	public class ProductPriceSettings
	{
		[PersistedState]
		[FormatString("{0:C}")]
		public virtual decimal SalesValue { get; set; }

		[PersistedState]
		public virtual decimal Price { get; set; }

		[PersistedProperty(Length = 100)]
		public virtual string Description { get; set; }

		/// <summary>
		/// A VAT tariff is required, since Product.GetVat reads it directly.
		/// </summary>
		[DynamicEnumerator]
		[PersistedState]
		[Required]
		public virtual Vat VatTarrif { get; set; }
	}
}
