using CALRIBEX.TELRARA.Model.Attribute;


namespace CALRIBEX.TELRARA.Model.ProductManagement
{
    [PersistedEntity]
    [ModuleItem("ProductManagement")]
    [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](7,5)")]
	[AvailableImage(0, "Default", 1, DestinationWidth = 1200, DestinationHeight = 800, IsDefaultImage = true)]
	public class Gift : ProductBase
    {
    }
}
