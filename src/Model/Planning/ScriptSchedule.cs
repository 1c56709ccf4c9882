using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CRM.Planning.Tasks;
using CALRIBEX.TELRARA.Model.Scheduling;
using System;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.Planning
{
	public class ScriptSchedule
	{
        [PersistedState]
        [ComponentParentRefence]
        public virtual Script Script
        {
            get;
            set;
        }

        [PersistedState]
        [PropertyContext("Suggest")]
        [Required]
        public virtual String Name
        {
            get;
            set;
        }

        [PersistedState]
        [PropertyContext("DateTime")]
        [Required]
        public virtual DateTime StartDate
        {
            get;
            set;
        }


        /// <summary>
        /// Builds and saves a new script at the given date; item times follow from the new start
        /// because they are derived from it.
        /// </summary>
        [ModelMethod]
        public virtual Script Clone([PropertyContext("DateTime")]DateTime date, Boolean includeResources)
        {
            Script clone = new Script();
            clone.Schedule = new ScriptSchedule();
            clone.Schedule.Name = this.Name;
            clone.Schedule.StartDate = date;
            clone.Items = new List<ScriptItemLine>();
            // Items are cloned in the same order, which keeps each item's relative start time.
            foreach (ScriptItemLine scriptItem in this.Script.Items)
            {
                ScriptItemLine item = scriptItem.Clone(includeResources);
                clone.Items.Add(item);
            }
            // The clone is saved before the planner is copied, so the planner can refer to a
            // stored script.
            clone.Save();
            TaskPlanner planner = TaskPlanner.Clone(this.Script, clone, includeResources);
            // The planner may be absent, in which case only the script is copied.
            if (planner != null) {
                planner.Save();
            }
            return clone;
        }

    }
}
