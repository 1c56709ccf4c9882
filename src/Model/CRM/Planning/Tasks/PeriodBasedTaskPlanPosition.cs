using System;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Planning;
using CALRIBEX.TELRARA.Model.Scheduling;

namespace CALRIBEX.TELRARA.Model.CRM.Planning.Tasks
{
    /// <summary>
    /// Plan entry spanning a period; EndDate may be open.
    /// </summary>
    [PersistedEntity]
    public class PeriodBasedTaskPlanPosition : TaskPlanPosition, IPeriodReadOnlyCalendarItem, IPlannableItem
    {
        [PersistedState]
        [DefaultOutput]
        public virtual DateTime StartDate { get; set; }

        /// <summary>
        /// Null leaves the period open-ended.
        /// </summary>
        [PersistedState]
        [DefaultOutput]
        public virtual DateTime? EndDate { get; set; }
    }
}
