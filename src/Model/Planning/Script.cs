using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Communication.Email;
using CALRIBEX.TELRARA.Model.CRM.Planning.Tasks;
using CALRIBEX.TELRARA.Model.Scheduling;
using System;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.Planning
{
    [EntityDocument(0, "Draaiboek", "draaiboek_beknopt.pdf", typeof(Document.ScriptBrief))]
    [EntityDocument(1, "Draaiboek", "draaiboek_beknopt_notities.zip", typeof(Document.ScriptBriefAndNotes))]
    [EntityDocument(2, "Draaiboek", "draaiboek_uitgebreid.zip", typeof(Document.ScriptDetailed))]
    [PersistedEntity]
    [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](6,24)")]
    [ModuleItem("Planning")]
    public class Script : StorableObject, ITaskable, IMailingList, IPeriodReadOnlyCalendarItem, IReadOnlyCalendarItem, IAttachmentStore
    {

        [PropertyContext("MiniViewContent")]
        [PersistedState]
        public virtual ScriptSchedule Schedule
        {
            get;
            set;
        }

        [PersistedState]
        [RelatedProperty("Script")]
        [RemoveFromListMethod(RemoveFromListMethod.Delete)]
        public virtual IList<ScriptItemLine> Items
        {
            get;
            set;
        }

        /// <summary>
        /// Sum of item durations in minutes; null entries are skipped and a null list gives 0, e.g.
        /// items of 30, 45 and 15 give 90.
        /// </summary>
        public virtual Int32 TotalDuration
        {
            get
            {
                Int32 res = 0;
                if (Items == null){
                    return 0;
                }
                foreach (ScriptItemLine item in Items)
                {
                    if (item != null)
                    {
                        res += item.Duration;
                    }
                }
                return res;
            }
        }

        public override string ToString()
        {
            if (Schedule == null){
                return "";
            }
            return Schedule.Name;
        }

        /// <summary>
        /// Falls back to DateTime.Now when there is no schedule, so the value changes between reads
        /// for an unscheduled script.
        /// </summary>
        [FormatString("{0:dddd d MMMM yyyy HH:mm}")]
        public virtual DateTime StartDate
        {
            get
            {
                if (Schedule == null){
                    return DateTime.Now;
                }
                return Schedule.StartDate;
            }
        }

        /// <summary>
        /// Derived from StartDate plus TotalDuration, e.g. a 09:00 start with 90 minutes of items
        /// ends at 10:30.
        /// </summary>
        [FormatString("{0:dddd d MMMM yyyy HH:mm}")]
        public virtual DateTime? EndDate
        {
            get {
                return StartDate.AddMinutes(TotalDuration);
            }
        }

        /// <summary>
        /// Returns the receipients of this Script.
        /// </summary>
        /// <returns>The plannable tasks as IMailables.</returns>
        public virtual IEnumerable<IMailable> GetReceipients()
        {
            return TaskPlanner.GetTasks(this);
        }

        /// <summary>
        /// Removes the task planner before the base delete, so the planner is cleared while the
        /// script still exists.
        /// </summary>
        protected override void OnDeleting()
        {
            TaskPlanner.DeletePlanner(this);
            base.OnDeleting();
        }

    }
}
