using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CRM.Planning.Tasks;
using CALRIBEX.TELRARA.Model.FileStore;
using CALRIBEX.TELRARA.Model.Scheduling;
using CALRIBEX.TELRARA.Security;
using System;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.Planning
{
    [KnownEntity(typeof(GeneralScriptItem))]
    [KnownEntity(typeof(ScriptItemHeader))]
    [PersistedEntity]
    [AvailablePermission(AuthorizationLevel.None)]
    public class ScriptItemLine : StorableObject, IAttachmentStore
    {
        public virtual IEnumerable<FileInformation> GetFiles()
        {
            return EntityHelper.GetAllAttachmentInfo(this);
        }

        [DynamicEnumerator]
        [InverseRelatedProperty("Items")]
        [PersistedState]
        public virtual Script Script
        {
            get;
            set;
        }

        public override Guid GetNavigateID()
        {
            if (this.Script == null){
                return Guid.Empty;
            }
            return this.Script.ID;
        }

        [PersistedState]
        public virtual String Name
        {
            get;
            set;
        }

        [PersistedState]
        public virtual IDictionary<TaskCategory, String> Notes
        {
            get;
            set;
        }

        [PersistedState]
        public virtual Int32 Duration
        {
            get;
            set;
        }

        /// <summary>
        /// Get date and time of this item on its Script.
        /// </summary>
        /// <returns>date, always DateTime.MinValue when Script==null.</returns>
        private DateTime GetStartDateTime()
        {
            if (this.Script == null){
                return DateTime.MinValue;
            }
            DateTime res = this.Script.StartDate;
            Int32 passedTime = 0;
            foreach (ScriptItemLine item in this.Script.Items)
            {
                // Comparison is by reference; stopping here leaves out this item and all later
                // ones.
                if (item == this){
                    break;
                }
                // Null entries add nothing and do not stop the walk.
                if (item != null){
                    passedTime += item.Duration;
                }
            }
            // Example: a 09:00 start with earlier items of 30 and 45 minutes gives 10:15.
            return res.AddMinutes(passedTime);
        }

        public virtual DateTime StartDate
        {
            get { return GetStartDateTime(); }
        }

        public virtual DateTime? EndDate
        {
            get { return StartDate.AddMinutes(Duration); }
        }

        [PersistedState]
        [PropertyContext("HtmlBasic")]
        public virtual String Description
        {
            get;
            set;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Returns a detached copy: the ID is emptied and Script cleared so saving it creates a new
        /// record under whichever script it is added to.
        /// </summary>
        public virtual ScriptItemLine Clone(Boolean includeResources)
        {
            ScriptItemLine clone = this.MemberwiseClone() as ScriptItemLine;
            // Notes gets its own dictionary because MemberwiseClone would otherwise share the
            // original's note map with the clone.
            clone.Notes = new Dictionary<TaskCategory, String>();
            foreach (KeyValuePair<TaskCategory, String> kvp in this.Notes)
            {
                clone.Notes.Add(kvp.Key, kvp.Value);
            }
            clone.ID = Guid.Empty;
            clone.Script = null;
            // Headers have no Resource, so only ScriptItem copies lose it when resources are left
            // out.
            if ((!includeResources) && (clone is ScriptItem))
            {
                (clone as ScriptItem).Resource = null;
            }
            return clone;
        }


    }

    public abstract class ScriptItem : ScriptItemLine, IPlannableItem, IPeriodReadOnlyCalendarItem, IReadOnlyCalendarItem, IEntity, INavigatable
    {
        [PersistedState]
        [DynamicEnumerator(QueryMethod = "Model.CRM.Planning.Tasks.TaskPlanner.GetPlannableItems")]
        public virtual IPlannable Resource
        {
            get;
            set;
        }
    }

    [PersistedEntity]
    public class ScriptItemHeader : ScriptItemLine
    {

    }

    [PersistedEntity]
    public class GeneralScriptItem : ScriptItem
    {

    }
}
