/*
 * Direction of a stock log entry: In, which is 0 and the default, or Out.
 */
namespace CALRIBEX.TELRARA.Model.WarehouseManagement
{
    public enum StockLogItemDirection
    {
        In,
        Out
    }
}
