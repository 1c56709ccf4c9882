/*
 * A read-only calendar item with a start date and an optional end date.
 */
using System;

namespace CALRIBEX.TELRARA.Model.Scheduling
{
    public interface IPeriodReadOnlyCalendarItem : IReadOnlyCalendarItem
    {
        DateTime StartDate { get; }
        DateTime? EndDate { get;}
    }
}
