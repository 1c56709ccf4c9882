/*
 * A calendar that returns its period items as an IQueryable, so callers can add filters before the
 * query runs.
 */
using CALRIBEX.TELRARA.Model.Scheduling;
using System.Linq;

namespace CALRIBEX.TELRARA.Model.Planning
{
    public interface IReadOnlyCalendar
    {
        IQueryable<IPeriodReadOnlyCalendarItem> GetItems();
    }
}
