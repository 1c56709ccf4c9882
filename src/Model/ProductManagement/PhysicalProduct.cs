using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.ProductManagement
{
	[ModuleItem("ProductsAndServices", SubModuleName = "Product")]
	[PersistedEntity]
	public class PhysicalProduct : Product
	{
	}
}
