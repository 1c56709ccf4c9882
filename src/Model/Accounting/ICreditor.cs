/*
 * Creditor contract: a navigable entity with a read-only creditor number.
 */
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CRM;
namespace CALRIBEX.TELRARA.Model.Accounting
{
    public interface ICreditor : IEntity, INavigatable
    {
        string CreditorNumber { get; }
    }
}
