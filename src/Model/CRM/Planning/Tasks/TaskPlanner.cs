using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CRM.Planning.Tasks;
using CALRIBEX.TELRARA.Model.Communication.Email;
using CALRIBEX.TELRARA.Model.Planning;
using CALRIBEX.TELRARA.Model.Scheduling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Web;

namespace CALRIBEX.TELRARA.Model.CRM.Planning.Tasks {
	/// <summary>
	/// Holds the task settings and assigned positions for one owner entity; GetPlanner creates at
	/// most one per owner on demand.
	/// </summary>
	[PersistedEntity]
	public class TaskPlanner : StorableObject, IMailingList
	{
		[PersistedState]
		[DynamicEnumerator]
		public virtual IEntity Owner { get; set; }

		[PersistedState]
		[RelatedProperty("Schedule")]
		[RemoveFromListMethod(RemoveFromListMethod.Delete)]
		public virtual IList<TaskPlanSetting> Settings { get; set; }

		/// <summary>
		/// Returns every plannable entity, leaving out those whose PlanData marks the given date as
		/// not available.
		/// </summary>
		[ModelFilter]
		public static IQueryable GetPlannableItems(DateTime? date)
		{
			var types = ModelStore.GetDerivedTypes(typeof(IPlannable));

			// With exactly one derived type the query targets that concrete type; otherwise it
			// falls back to the interface.
			var plannableType = types.Count() == 1 ? types.First() : typeof(IPlannable);


			if (date.HasValue && ModelStore.IsTypeLoaded<PlanData>()) {
				// Dates are compared by year, month and day, so any time of day on a not-available
				// date excludes the entity.
				List<Guid> exceptionIDs =
					EntityStore.Query<PlanData>()
							   .Where(
								   i =>
								   i.NotAvailableDates.Any(
									   j => (j.Year == date.Value.Year) && (j.Month == date.Value.Month) && (j.Day == date.Value.Day)))
							   .ToList()
							   .Select(j => j.Entity.ID)
							   .ToList();


				// Dynamic LINQ expression; @0 is the exclusion list and it is the queried
				// entity.
				return EntityStore.Query(plannableType).Where("!@0.Contains(it.ID)", exceptionIDs);
			}

			return EntityStore.Query(plannableType);
		}

		/// <summary>
		/// Children are deleted one by one and the lists cleared before the base delete, so no
		/// setting or position is left pointing at a deleted planner.
		/// </summary>
		protected override void OnDeleting() {
			foreach (var setting in Settings) {
				EntityHelper.Delete(setting);
			}

			Settings.Clear();

			foreach (var position in Positions) {
				EntityHelper.Delete(position);
			}

			Positions.Clear();

			base.OnDeleting();
		}

		[PersistedState]
		[RelatedProperty("Schedule")]
		[RemoveFromListMethod(RemoveFromListMethod.Delete)]
		public virtual IList<TaskPlanPosition> Positions { get; set; }

		/// <summary>
		/// Zero removes the task's setting; any other value creates or updates it.
		/// </summary>
		public virtual void SetMaxAmount(Guid taskID, int maxAmount)
		{
			// The planner must be saved first so the query below can match it by reference.
			if (!IsSaved) {
				EntityHelper.Save(this);
			}

			TaskPlanSetting setting = EntityStore.Query<TaskPlanSetting>().Where(i => i.Schedule == this && i.Task.ID == taskID).FirstOrDefault();
			if (maxAmount == 0) {
				if (setting != null) {
					Settings.Remove(setting);
					EntityHelper.Delete(setting);
				}
			}
			else {
				if (setting == null) {
					var newSetting = new TaskPlanSetting();
					newSetting.Task = EntityStore.Load<TaskAlternate>(taskID);
					newSetting.MaxAmount = maxAmount;
					// A new setting is stored through the Settings relation rather than saved on
					// its own.
					Settings.Add(newSetting);
				}
				else {
					setting.MaxAmount = maxAmount;
					EntityHelper.Save(setting);
				}
			}
		}

		public virtual bool IsScheduled(Guid taskID, Guid entityID)
		{
			var resource = EntityStore.Load(entityID);
			return EntityStore.Query<TaskPlanPosition>().Where(i => (i.Schedule == this) && (i.Task.ID == taskID) && (i.Resource == resource)).Count() > 0;
		}

		/// <summary>
		/// Owners that are calendar items get a calendar-based position whose dates follow the
		/// owner; others get a position with no dates.
		/// </summary>
		public virtual void AddPosition(Guid taskID, Guid entityID)
		{
			if (Owner is IPeriodReadOnlyCalendarItem)
			{
				CalendarBasedTaskPlanPosition position = new CalendarBasedTaskPlanPosition();
				position.Schedule = this;
				position.Task = EntityStore.Load<TaskAlternate>(taskID);
				// Resource becomes null when the loaded entity is not IPlannable.
				position.Resource = EntityStore.Load(entityID) as IPlannable;
				Positions.Add(position);
			}
			else {
				TaskPlanPosition position = new TaskPlanPosition();
				position.Task = EntityStore.Load<TaskAlternate>(taskID);
				position.Resource = EntityStore.Load(entityID) as IPlannable;
				Positions.Add(position);
			}
		}

		/// <summary>
		/// Always creates a period-based position; a missing start date defaults to the current
		/// local time, and a null end date leaves the period open.
		/// </summary>
		public virtual void AddPosition(Guid taskID, Guid entityID, DateTime? startDate, DateTime? enddate) {
			var position = new PeriodBasedTaskPlanPosition();
			position.Task = EntityStore.Load<TaskAlternate>(taskID);
			position.Resource = EntityStore.Load(entityID) as IPlannable;

			if (!startDate.HasValue) {
				position.StartDate = DateTime.Now;
			}
			else {
				position.StartDate = startDate.Value;
			}

			position.EndDate = enddate;

			Positions.Add(position);
		}

		public virtual void RemovePosition(Guid positionID) {
			var position = EntityStore.Load<TaskPlanPosition>(positionID);

			if (position != null) {
				Positions.Remove(position);
				EntityHelper.Delete(position);
			}
		}

		/// <summary>
		/// Only period-based positions are updated; an unknown or other kind of ID is silently
		/// ignored.
		/// </summary>
		public virtual void UpdateSchedule(Guid positionID, DateTime startDate, DateTime? endDate) {
			var position = EntityStore.Load<PeriodBasedTaskPlanPosition>(positionID);

			if (position != null) {
				position.StartDate = startDate;
				position.EndDate = endDate;
			}
		}

		/// <summary>
		/// Removes only the first match for this planner, task and resource; duplicates stay.
		/// </summary>
		public virtual void RemovePosition(Guid taskID, Guid entityID)
		{
			var resource = EntityStore.Load(entityID);
			TaskPlanPosition position = EntityStore.Query<TaskPlanPosition>().Where(i => (i.Schedule == this) && (i.Task.ID == taskID) && (i.Resource == resource)).FirstOrDefault();
			if (position != null) {
				Positions.Remove(position);
				EntityHelper.Delete(position);
			}
		}

		/// <summary>
		/// Projects settings into serialisable NeededPosition objects; a null Settings list gives
		/// an empty result.
		/// </summary>
		public virtual List<NeededPosition> GetNeededPositions()
		{
			List<NeededPosition> positions = new List<NeededPosition>();

			if (Settings == null)
				return positions;

			foreach (TaskPlanSetting setting in Settings) {
				NeededPosition position = new NeededPosition();
				position.Category = setting.Task.Category.Name;
				position.SubCategory = setting.Task.Name;
				position.MaxAmount = setting.MaxAmount;
				position.ID = setting.Task.ID;
				positions.Add(position);
			}

			return positions;
		}

		/// <summary>
		/// Null entries are skipped; dates are filled only for positions that expose a calendar
		/// period.
		/// </summary>
		public virtual List<Position> GetPlan()
		{
			List<Position> positions = new List<Position>();

			if (Positions == null)
				return positions;

			foreach (TaskPlanPosition item in Positions) {
				if (item != null) {
					Position position = new Position();
					position.Category = item.Task.Category.Name;
					position.SubCategory = item.Task.Name;
					if (item is IPeriodReadOnlyCalendarItem) {
						var calendarItem = item as IPeriodReadOnlyCalendarItem;
						position.StartDate = calendarItem.StartDate;
						position.EndDate = calendarItem.EndDate;
					}
					position.Label = item.Resource != null ? item.Resource.ToString() : string.Empty;
					position.EntityID = item.Resource != null ? item.Resource.ID : Guid.Empty;
					position.PositionID = item.ID;
					positions.Add(position);
				}
			}

			return positions;
		}

		/// <summary>
		/// Get-or-create: an unsaved entity (empty ID) returns null, otherwise a missing planner is
		/// created and saved at once.
		/// </summary>
		public static TaskPlanner GetPlanner(IEntity entity) {
			if (entity.ID == Guid.Empty)
				return null;

			TaskPlanner planner = EntityStore.Query<TaskPlanner>().Where(i => i.Owner == entity).FirstOrDefault();
			if (planner == null) {
				planner = new TaskPlanner();
				planner.Settings = new List<TaskPlanSetting>();
				planner.Positions = new List<TaskPlanPosition>();
				planner.Owner = entity;
				EntityHelper.Save(planner);
			}
			return planner;
		}

		public static bool HasPlanner(IEntity entity) {
			return EntityStore.Query<TaskPlanner>().Where(i => i.Owner == entity).Count() > 0;
		}

		/// <summary>
		/// Builds an unsaved copy for newEntity; settings are always copied, positions only when
		/// includeResources is true. The caller must save it.
		/// </summary>
		public static TaskPlanner Clone(IEntity entity, IEntity newEntity, bool includeResources) {
			if (!HasPlanner(entity))
				return null;
			TaskPlanner source = GetPlanner(entity);
			TaskPlanner target = new TaskPlanner();
			target.Owner = newEntity;
			target.Settings = new List<TaskPlanSetting>();
			target.Positions = new List<TaskPlanPosition>();
			foreach (var item in source.Settings) {
				var setting = item.Clone();
				target.Settings.Add(setting);
			}

			if (includeResources) {
				foreach (var item in source.Positions) {
					var position = item.Clone();
					target.Positions.Add(position);
				}
			}

			return target;
		}

		public static void DeletePlanner(IEntity entity) {
			TaskPlanner planner = EntityStore.Query<TaskPlanner>().Where(i => i.Owner == entity).FirstOrDefault();
			if (planner != null)
				EntityHelper.Delete(planner);
		}

		/// <summary>
		/// Returns an empty queryable instead of null when there is no planner.
		/// </summary>
		public static IQueryable<TaskPlanPosition> GetTasks(IEntity instance) {
			TaskPlanner planner = GetPlanner(instance);
			if (planner == null || planner.Positions == null)
				return (new List<TaskPlanPosition>()).AsQueryable();
			return (planner.Positions).AsQueryable();
		}

		/// <inheritdoc />
		public virtual IEnumerable<IMailable> GetReceipients() {
			return Positions;
		}
	}
}
