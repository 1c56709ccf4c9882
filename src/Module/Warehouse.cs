/*
 * Registers the IWarehouseItem interface as a type along with its extensions, and the StockItem
 * type. It also adds event listeners for warehouse items and for orders.
 */
#region

using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.WarehouseManagement;

#endregion

namespace CALRIBEX.TELRARA.Module
{
	public class Warehouse : Model.Module
	{
		protected override void Initialize()
		{
			RegisterType<IWarehouseItem>();
            RegisterVirtualEntity(typeof(IWarehouseItemExtensions));

			RegisterType<StockItem>();

			RegisterEntityEventListener<IWarehouseItemEventListener>();
			RegisterEntityEventListener<OrderEventListener>();
		}
	}
}
