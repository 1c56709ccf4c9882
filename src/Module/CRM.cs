#region

using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.CRM;

#endregion

namespace CALRIBEX.TELRARA.Module
{
	public class CRM : Model.Module
	{
		protected override void Initialize()
		{
			// Registers no entity types, only a sorter and title translations, and the geocoding
			// of its addresses (IGISCoordinateProvider) when they are stored without a location.
			// Webshop pulls this module in.
			RegisterModelSorter<Sorter>();
			RegisterTitleTranslation<ModelTranslation>();
			RegisterEntityEventListener<Model.GIS.GISCoordinateProviderEventListener>();
			RegisterVirtualEntity(typeof(Model.GIS.GISCoordinateProviderExtensions));
		}
	}
}
