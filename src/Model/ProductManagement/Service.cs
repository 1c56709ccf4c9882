using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.ProductManagement
{
	[ModuleItem("ProductsAndServices", SubModuleName = "Service")]
	[PersistedEntity]
	public class Service : Product
	{
	}
}
