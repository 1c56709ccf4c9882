namespace CALRIBEX.TELRARA.Model.WarehouseManagement
{
    /// <summary>
    /// An entity kept in stock; each one gets a StockItem when it is inserted.
    /// </summary>
    public interface IWarehouseItem : IEntity, INavigatable
    {
    }
}
