using System;
using System.Linq;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.Statistics
{
    /// <summary>
    /// Persisted single data point; Amount is an int here and widens to decimal when copied into
    /// StatisticData.
    /// </summary>
    [PersistedEntity]
    public class StatisticDataItem : StorableObject
    {
        [PersistedState, AvailablePermission(AuthorizationLevel.Select)]
        public virtual int Amount
        {
            get;
            set;
        }

        [PersistedState, AvailablePermission(AuthorizationLevel.Select)]
        public virtual DateTime Date
        {
            get;
            set;
        }

        [PersistedState, DynamicEnumerator]
        public virtual IEntity Entity
        {
            get;
            set;
        }

        /// <summary>
        /// Back-reference that pairs with the Items collection on Statistic.
        /// </summary>
        [RelatedProperty("Items"), PersistedState, AvailablePermission(AuthorizationLevel.Select), DynamicEnumerator]
        public virtual Statistic Statistic
        {
            get;
            set;
        }
    }
}
