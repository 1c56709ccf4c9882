using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Scheduling;

namespace CALRIBEX.TELRARA.Model.Planning
{
    [PersistedEntity]
    public class PlanData : StorableObject, IPlanData, IReadOnlyCalendar
	{

        [PersistedState]
        public virtual IPlannable Entity
        {
            get;
            set;
        }

        [PropertyContext("MiniViewContent")]
        [PersistedState]
        public virtual IList<DateTime> NotAvailableDates {
            get;
            set;
        }



        /// <summary>
        /// Items are found by matching their Resource to this plan's Entity, so the plan itself
        /// stores no item list and always reflects the current items.
        /// </summary>
        public virtual IQueryable<IPeriodReadOnlyCalendarItem> GetItems()
        {
            return EntityStore.Query<IPlannableItem>().Where(i => i.Resource == Entity);
        }

    }

    [VirtualEntity]
    public static class IPlannableExtensions
    {

        [InsertPath]
        [VirtualRelatedItem]
        public static PlanData GetPlan(this IPlannable plannable)
        {
            // Lookup-or-create: the first call for a plannable saves a new plan, so later calls
            // return the same persisted plan.
            PlanData result = EntityStore.Query<PlanData>().Where(i => i.Entity == plannable).FirstOrDefault();
            if (result == null)
            {
                result = new PlanData();
                // Starts with an empty list so callers can add dates without a null check.
                result.NotAvailableDates = new List<DateTime>();
                result.Entity = plannable;
                result.Save();
            }
            return result;
        }
    }
}
