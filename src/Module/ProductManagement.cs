/*
 * Registers a sorter, the product category, product and sale types, and title translations.
 * Webshop registers this module as a dependency.
 */
#region

using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.ProductManagement;

#endregion

namespace CALRIBEX.TELRARA.Module
{
	public class ProductManagement : Model.Module
	{
		protected override void Initialize()
		{
			// register sorters
			RegisterModelSorter<Sorter>();

			// register default types
			RegisterType<ProductCategory>();
			RegisterType<Product>();
			RegisterType<Sale>();

			RegisterTitleTranslation<ModelTranslation>();
		}
	}
}
