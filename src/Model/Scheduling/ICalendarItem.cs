/*
 * An editable calendar entity; EndDate is nullable, so it can have no value.
 */
using System;
namespace CALRIBEX.TELRARA.Model.Scheduling
{
    public interface ICalendarItem : IEntity, INavigatable
    {
        DateTime StartDate { get; set; }
        DateTime? EndDate { get; set; }
    }
}
