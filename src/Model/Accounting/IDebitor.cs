/*
 * Debitor contract: an addressable, navigable entity with a read-only debitor number.
 */
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Document;
namespace CALRIBEX.TELRARA.Model.Accounting
{
    public interface IDebitor : IAddressable, IEntity, INavigatable
    {
        string DebitorNumber { get;}
    }
}
