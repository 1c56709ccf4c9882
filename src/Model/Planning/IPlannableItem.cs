/*
 * A calendar item with a period that is also a navigable entity and carries an IPlannable
 * resource.
 */
using CALRIBEX.TELRARA.Model.Scheduling;

namespace CALRIBEX.TELRARA.Model.Planning
{
    public interface IPlannableItem : IPeriodReadOnlyCalendarItem, IEntity, INavigatable
    {
        IPlannable Resource { get;}
    }
}
