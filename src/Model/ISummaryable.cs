/*
 * Fills a given SummaryData object with this object's summary details.
 */
using CALRIBEX.TELRARA.Model.Summary;

namespace CALRIBEX.TELRARA.Model
{
    public interface ISummaryable
    {
        void SetSummaryDetails(SummaryData summary);
    }
}
