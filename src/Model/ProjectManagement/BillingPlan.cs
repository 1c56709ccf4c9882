using System;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.ProjectManagement
{
    /// <summary>
    /// Percentages of the product price billed when a project reaches each state; zero bills
    /// nothing.
    /// </summary>
    [PersistedEntity]
    public class BillingPlan : StorableObject
    {
        [PersistedState]
        public virtual string Name { get; set; }

        [PersistedState]
        public virtual Decimal StartPercentage { get; set; }

        [PersistedState]
        public virtual Decimal ResolvedPercentage { get; set; }

        [PersistedState]
        public virtual Decimal ClosedPercentage { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
