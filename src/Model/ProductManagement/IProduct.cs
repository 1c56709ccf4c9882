/*
 * Sellable product: a navigable warehouse item with VAT, a discount, a sales value, and a price
 * and final price that depend on the customer.
 */
using CALRIBEX.TELRARA.Model.Accounting;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Planning;
using CALRIBEX.TELRARA.Model.Sales;
using CALRIBEX.TELRARA.Model.Tagging;
using CALRIBEX.TELRARA.Model.WarehouseManagement;

namespace CALRIBEX.TELRARA.Model.ProductManagement
{
    /// <summary>
    /// These attributes declare two image slots, Default and Additional, with target sizes of
    /// 1200×800 and 600×400, both 3:2; only Default is marked as the default image.
    /// </summary>
    [AvailableImage(0, "Default", 1, DestinationWidth=1200, DestinationHeight=800, IsDefaultImage=true)]
    [AvailableImage(0, "Additional", 12, DestinationWidth = 600, DestinationHeight = 400, IsDefaultImage = false)]
    public interface IProduct : IEntity, INavigatable, IWarehouseItem
    {
        Vat GetVat();
        decimal GetPrice(ICustomer customer);
        decimal GetDiscount();
        decimal GetFinalPrice(ICustomer customer);
        decimal GetSalesValue();        
    }
}
