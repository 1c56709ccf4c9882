/*
 * Granularity of a summary view, from Daily at 0 up to Yearly.
 */
namespace CALRIBEX.TELRARA.Model.Summary
{
    public enum SummaryZoomLevel
    {
        Daily,
        Weekly,
        Monthly,
        Yearly
    }
}
