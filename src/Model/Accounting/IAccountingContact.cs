/*
 * Contract for an object that belongs to an accounting Administration, exposed read-only; the
 * interface carries the ModelContextImport attribute.
 */
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Accounting;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Document;
using CALRIBEX.TELRARA.Model.Statistics;

namespace CALRIBEX.TELRARA.Model.Accounting
{
    [ModelContextImport()]
    public interface IAccountingContact
    {
        Administration Administration { get; }
    }
}
