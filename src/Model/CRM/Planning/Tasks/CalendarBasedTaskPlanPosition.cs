using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Scheduling;
using System;

namespace CALRIBEX.TELRARA.Model.CRM.Planning.Tasks {
	/// <summary>
	/// A position whose dates come from the planner's owner, used when that owner is a read-only
	/// calendar item; nothing about the period is stored here.
	/// </summary>
	[PersistedEntity]
	public class CalendarBasedTaskPlanPosition : TaskPlanPosition, IPeriodReadOnlyCalendarItem {
		/// <inheritdoc />
		public virtual DateTime StartDate {
			// Falls back to DateTime.MinValue when the owner is not a calendar item, so callers
			// never see null.
			get { return (Schedule.Owner as IPeriodReadOnlyCalendarItem)?.StartDate ?? DateTime.MinValue; }
		}

		/// <inheritdoc />
		public virtual DateTime? EndDate {
			get { return (Schedule.Owner as IPeriodReadOnlyCalendarItem)?.EndDate; }
		}
	}
}
