using System.Net.Mail;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Communication.Email;
using CALRIBEX.TELRARA.Model.Planning;

namespace CALRIBEX.TELRARA.Model.CRM.Planning.Tasks
{
	/// <summary>
	/// An entry in the task planner.
	/// </summary>
	[PersistedEntity]
    [KnownEntity(typeof(CalendarBasedTaskPlanPosition))]
	[KnownEntity(typeof(PeriodBasedTaskPlanPosition))]
	public class TaskPlanPosition : StorableObject, IMailable
	{
		/// <summary>
		/// Geeft een kopie terug met dezelfde resource en taak.
		/// </summary>
		/// <returns></returns>
		public virtual TaskPlanPosition Clone()
		{
			// Copies only Resource and Task; the schedule, dates and identity are not carried
			// over.
			return new TaskPlanPosition()
			{
				Resource = this.Resource,
				Task = this.Task
			};
		}

		/// <summary>
		/// Reference to the owner
		/// </summary>
		[DynamicEnumerator]
		[PersistedState]
		[InverseRelatedProperty("Positions")]
		public virtual TaskPlanner Schedule
		{
			get;
			set;
		}

		public override System.Guid GetNavigateID()
		{
			// Schedule and its Owner must be set, otherwise this throws.
			return Schedule.Owner.ID;
		}

		/// <summary>
		/// The project subtask that needs to be done.
		/// </summary>
        [DynamicEnumerator]
        [PersistedState]
        [DefaultOutput]
		public virtual TaskAlternate Task
		{
			get;
			set;
		}

		/// <summary>
		/// The resource that does the work.
		/// </summary>
		[PersistedState]
		public virtual IPlannable Resource
		{
			get;
			set;
		}

		public override string ToString()
		{
			return string.Format("{0} > {1}", Task, Resource);
		}

		public virtual IEnumerable<MailAddress> GetEmailAddresses()
		{
			// Returns null, not an empty list, when the resource cannot be mailed.
			if (Resource is IMailable)
				return (Resource as IMailable).GetEmailAddresses();
			return null;
		}
	}
}
