using System;
using CALRIBEX.TELRARA.Model.CMS;
using CALRIBEX.TELRARA.Model.Tagging;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.ProductManagement
{
	[PersistedEntity]
	[Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](10,15)")]
	[ModuleItem("ProductManagement")]
	[AvailableImage(0, "Default", 1,
		DestinationWidth = 1200,
		DestinationHeight = 800,
		IsDefaultImage = true
	)]
	public class Sale : StorableObject, IWebsiteContent
	{
		public override void SetDefaultValues()
		{
			base.SetDefaultValues();
		}

		[PersistedState]
		[Searchable]
		[Required]
		public virtual string Name { get; set; }

		[PersistedProperty(Length = 8000), Required, Searchable]
		public virtual string LongTitle { get; set; }

		[PersistedProperty(Length = 8000), Required]
        [PropertyContext("HtmlAdvanced")]
		public virtual string Description { get; set; }

		[PersistedState]
		[PropertyContext("MiniViewContent")]
		public virtual SaleDateSettings SaleDate { get; set; }

		[PersistedState]
		[DynamicEnumerator]
		[Required]
		public virtual Discount Discount { get; set; }

		[PersistedState]
		[InverseRelatedProperty("Sale")]
		[Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](6,6)")]
		public virtual System.Collections.Generic.IList<Product> Products { get; set; }

		/// <summary>
		/// Builds a Dutch label for the sale. Without a discount it says there is none; the dates
		/// are only shown when SaleDate is set, and the end date only when EndDate has a value.
		/// </summary>
		public override string ToString()
		{
			if (Discount == null)
			{
				return "Geen korting";
			}

			if (SaleDate != null)
			{
				if (SaleDate.EndDate != null)
				{
					// The cast is safe here because EndDate was just checked for null.
					return string.Format("{0}% korting van {1:dd-MM-yyyy} tot {2:dd-MM-yyyy}", Discount.Percentage,
						SaleDate.StartDate, (DateTime)SaleDate.EndDate);
				}

				return string.Format("{0}% korting van {1:dd-MM-yyyy}", Discount.Percentage, SaleDate.StartDate);
			}

			return string.Format("{0}% korting", Discount.Percentage);
		}

		/// <summary>
		/// Unlike products and categories, a sale uses LongTitle rather than Name for its URL.
		/// </summary>
		public virtual string GetUrlString()
		{
			return LongTitle;
		}

		public virtual ItemPublishSettings PublishSettings { get; set; }
	}
}
