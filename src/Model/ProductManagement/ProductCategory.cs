using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CMS;
using CALRIBEX.TELRARA.Model.Tagging;

namespace CALRIBEX.TELRARA.Model.ProductManagement
{
	[ModuleItem("Module_Administration", SubModuleName = "ProductManagement")]
	[PersistedEntity]
	[Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](1,28)")]
	[AvailableImage(0, "Default", 1,
		DestinationWidth = 1200,
		DestinationHeight = 800,
		IsDefaultImage = true
	)]
	public class ProductCategory : HierarchyTitleDescriptionItem<ProductCategory>, IWebsiteContent
	{
		[PersistedState]
		public virtual IList<string> Pros { get; set; }

		[PersistedState]
		[InverseRelatedProperty("Category")]
		public virtual IList<Product> Products { get; set; }

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// The category name itself is used as the URL part, so renaming a category changes its
		/// URL.
		/// </summary>
		public virtual string GetUrlString()
		{
			return Name;
		}

		public virtual ItemPublishSettings PublishSettings { get; set; }
	}
}
