using System;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Security.AccessPolicy
{
    /// <summary>
    /// Narrows queries of entity type T; queries of any other element type pass through unchanged.
    /// </summary>
    public abstract class DataFilter<T> : IDataFilter
        where T:IEntity
    {
        protected abstract System.Linq.IQueryable<T> ApplyInternal(System.Linq.IQueryable<T> baseQuery);   

        public System.Linq.IQueryable Apply(System.Linq.IQueryable baseQuery)
        {
            var q = baseQuery as IQueryable<T>;

            if (q == null)
                return baseQuery;

            return ApplyInternal(q);
        }

        /// <summary>
        /// Selects the filter for T and for types that inherit from T.
        /// </summary>
        public bool CanApply(Type t)
        {
            return t.Inherits<T>();
        }
    }
}
