using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CRM.Planning.Tasks {
	/// <summary>
	/// Per-task limit inside a planner, saying how many resources a task needs.
	/// </summary>
	[PersistedEntity]
	public class TaskPlanSetting : StorableObject {
		[PersistedState]
		public virtual int MaxAmount { get; set; }

		[PersistedState]
		public virtual TaskAlternate Task { get; set; }

		/// <summary>
		/// Copies only MaxAmount and Task; Schedule is left unset so the copy can be added to
		/// another planner's Settings.
		/// </summary>
		public virtual TaskPlanSetting Clone() {
			return new TaskPlanSetting {
				MaxAmount = MaxAmount,
				Task = Task
			};
		}

		/// <summary>
		/// Back-reference to the owning planner, kept in step with TaskPlanner.Settings.
		/// </summary>
		[PersistedState]
		[InverseRelatedProperty("Settings")]
		public virtual TaskPlanner Schedule { get; set; }
	}
}
