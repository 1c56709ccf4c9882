/*
 * A read-only calendar item tied to a single Date rather than to a period.
 */
using System;
namespace CALRIBEX.TELRARA.Model.Scheduling
{
    public interface IAllDayReadOnlyCalendarItem : IReadOnlyCalendarItem
    {
        DateTime Date { get; }
    }
}
