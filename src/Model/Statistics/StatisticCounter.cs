using System;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Summary;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.Statistics
{
    /// <summary>
    /// Internal used class, do not use
    /// </summary>
    [PersistedEntity(PersistMode = PersistMode.RootClass)]
    [DeniedPermissions(AuthorizationLevel.Query)]
    public class StatisticCounter : StorableObject
    {
        /// <summary>
        /// The owning root
        /// </summary>
        /// <value></value>
        [PersistedState]
        [DynamicEnumerator]
        public virtual Statistic Owner { get; set; }

        /// <summary>
        /// The start date
        /// </summary>
        /// <value></value>
        [DefaultOutput]
        [PersistedState]
        public virtual DateTime Start { get; set; }

        /// <summary>
        /// The end date
        /// </summary>
        /// <value></value>
        [DefaultOutput]
        [PersistedState]
        public virtual DateTime End { get; set; }

        /// <summary>
        /// The total amount of this hit
        /// </summary>
        /// <value></value>
        [DefaultOutput]
        [PersistedState]
        public virtual int Value { get; set; }
    }
}
