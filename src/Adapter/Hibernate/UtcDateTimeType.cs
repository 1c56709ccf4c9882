using System;
using System.Data.Common;
using NHibernate.Engine;

namespace CALRIBEX.TELRARA.Adapter.Hibernate
{
    /// <summary>
    /// The UtcDateTime type as NHibernate 3 had it: a value is stored as it is given and read
    /// back as UTC. NHibernate 5's own type refuses values of another kind, and the model stamps
    /// local times (DateTime.Now).
    /// </summary>
    [Serializable]
    public class UtcDateTimeType : global::NHibernate.Type.UtcDateTimeType
    {
        public override void Set(DbCommand st, object value, int index, ISessionImplementor session)
        {
            base.Set(st, DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc), index, session);
        }
    }
}
