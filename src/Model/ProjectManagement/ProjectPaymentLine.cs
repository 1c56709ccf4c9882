using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.ProjectManagement
{
    /// <summary>
    /// One billable product line of a project; Amount is copied onto each payment item.
    /// </summary>
    [PersistedEntity]
    public class ProjectPaymentLine : StorableObject
    {
        [PersistedState]
        public virtual string Name { get; set; }

        [PersistedState]
        [DynamicEnumerator]
        public virtual ProductManagement.Product Product { get; set; }

        [PersistedState]
        public virtual decimal Amount { get; set; }
    }
}
