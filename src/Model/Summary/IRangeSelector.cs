/*
 * A selected date range, with a start, an end and a zoom level, used for summaries.
 */
using System;

namespace CALRIBEX.TELRARA.Model.Summary
{
    public interface IRangeSelector
    {
        SummaryZoomLevel ZoomLevel { get; }
        DateTime StartDate { get; }
        DateTime EndDate { get; }
    }
}
