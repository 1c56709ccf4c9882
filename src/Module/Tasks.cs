/*
 * Registers the task planner, both task plan position types and the task category type. Planning
 * pulls this module in.
 */
#region

using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.CRM.Planning.Tasks;

#endregion

namespace CALRIBEX.TELRARA.Module
{
	public class Tasks : Model.Module
	{
		protected override void Initialize()
		{
			RegisterType<TaskPlanner>();
			RegisterType<CalendarBasedTaskPlanPosition>();
			RegisterType<PeriodBasedTaskPlanPosition>();
			RegisterType<TaskCategory>();
		}
	}
}
