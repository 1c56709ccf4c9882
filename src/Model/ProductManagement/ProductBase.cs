using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CMS;
using CALRIBEX.TELRARA.Model.Tagging;
using CALRIBEX.TELRARA.Model.WarehouseManagement;

namespace CALRIBEX.TELRARA.Model.ProductManagement
{
	/// <summary>
	/// Shared base for everything kept in the warehouse; it holds names and texts but no price,
	/// which Product adds.
	/// </summary>
	public class ProductBase : StorableObject, IWarehouseItem
	{
		[PersistedState]
		[Required]
        [Searchable]
		public virtual string Name { get; set; }

        [PersistedState]
        public virtual bool IsLoyaltyItem { get; set; }

		/// <summary>
		/// Name is required, so this is what lists and dropdowns show for any product kind.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		[PersistedProperty(Length = 8000), Required]
        [Searchable]
		public virtual string LongTitle { get; set; }

		/// <summary>
		/// Description, HowItWorks and AreasApplied are edited as advanced HTML and may each hold
		/// up to 8000 characters.
		/// </summary>
		[PersistedProperty(Length = 8000), Required]
		[PropertyContext("HtmlAdvanced")]
		public virtual string Description { get; set; }

		[PersistedProperty(Length=8000), Required]
        [PropertyContext("HtmlAdvanced")]
		public virtual string HowItWorks { get; set; }

		[PersistedProperty(Length = 8000), Required]
        [PropertyContext("HtmlAdvanced")]
		public virtual string AreasApplied { get; set; }
	}
}
