using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Security.Principal;

namespace CALRIBEX.TELRARA.Security.AccessPolicy
{
    /// <summary>
    /// Decides what a user or client may do with entity types, their members, virtual
    /// environments and features.
    /// </summary>
    public interface IAccessPolicy
    {
        /// <summary>
        /// Denied and allowed are separate questions with their own methods; the interface itself
        /// does not make one the inverse of the other.
        /// </summary>
        bool IsDenied(Type entityType, AuthorizationLevel level);
        bool IsDenied(Type entityType, Path path, AuthorizationLevel level);
        bool IsAllowed(Type entityType, AuthorizationLevel level);
        bool IsAllowed(Type entityType, Path path, AuthorizationLevel level);

        /// <summary>
        /// Virtual environments are checked by path and level alone, without an entity type.
        /// </summary>
        bool IsVirtualEnvironmentAllowed(Path virtualEnvironment, AuthorizationLevel level);
        bool IsVirtualEnvironmentDenied(Path virtualEnvironment, AuthorizationLevel level);

        bool IsAuthorized(Type entityType);
        bool IsAuthorized(Type entityType, Path path);
        bool IsAuthorized(Type entityType, AuthorizationLevel level);
        bool IsAuthorized(Type entityType, Path path, AuthorizationLevel level);

        bool IsFeatureAuthorized(Type entityType, string name);
        bool IsFeatureAllowed(Type entityType, string name);
        bool IsFeatureDenied(Type entityType, string name);

        PermissionSet GetPermissions();
        AccountProfileInfo GetInfo();

        /// <summary>
        /// ApplyFilter takes and returns an untyped IQueryable, so callers pass a query over
        /// entityType and cast the result back.
        /// </summary>
        IQueryable ApplyFilter(Type entityType, IQueryable baseFilter);
        IEnumerable<NavigationStructureItem> GetNavigationStructure(IUser user, IContentPointer pointer);
        bool IsEntityFormatAllowed(string name);
        IDashboardContentProvider GetDashboardProvider();
        IDashboardContentProvider GetDashboardProvider(Type t);
    }
}
