/*
 * Query filter: CanApply tells whether the filter applies to an entity type, and Apply returns a
 * query built on the base query.
 */
using System.Linq;
using System;

namespace CALRIBEX.TELRARA.Security.AccessPolicy
{
    public interface IDataFilter
    {
        bool CanApply(Type t);
        IQueryable Apply(IQueryable baseQuery);
    }
}
