/*
 * Permission view for a user and client: exposes the security profile, access policy, user and
 * content pointer, and answers authorization checks by level, type, path and feature.
 */
using CALRIBEX.TELRARA.API.Handler;
using CALRIBEX.TELRARA.Security.AccessPolicy;
using CALRIBEX.TELRARA.Security.Client;
using CALRIBEX.TELRARA.Security.Principal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALRIBEX.TELRARA.Security
{
    public interface IPermissionContext
    {
        ISecurityProfile AuthorizationContext { get; }
        IAccessPolicy UserPolicy { get; }

        IEnumerable<NavigationStructureItem> GetNavigationStructure(IContentPointer pointer);

        bool IsEntityFormatAllowed(string name);
        Client.Client Client { get; }
        void SetClient(Client.Client client);
        PermissionSet GetPermissions();
        IEntityStoreFormatHandler GetEntityStoreFormat(string name);
        IUser User { get; }
        IContentPointer Pointer { get; }

        /// <summary>
        /// Takes and returns a non-generic IQueryable for the given entity type, so the result can
        /// still be composed further before it runs.
        /// </summary>
        IQueryable ApplyDataFilter(Type entityType, System.Linq.IQueryable query);

        /// <summary>
        /// Allowed and denied levels are AuthorizationLevel flags, so a single result can hold
        /// several rights; for example, Write is Insert | Update, which is 0x4 | 0x8 = 0xC.
        /// </summary>
        AuthorizationLevel GetAllowedLevel(Type entityType);
        AuthorizationLevel GetAllowedLevel(Type entityType, Path path);
        AuthorizationLevel GetDeniedLevel(Type entityType);
        AuthorizationLevel GetDeniedLevel(Type entityType, Path path);


        bool IsAllowedLogin();
        bool IsAuthorized();
        bool IsAnyAuthorized(Type type);
        bool IsAnyAuthorized(Type type, Path path);
        /// <summary>
        /// The IsAuthorized overloads scope the check by level alone, by path, by type, or by type
        /// and path together.
        /// </summary>
        bool IsAuthorized(IContentPointer pointer, AuthorizationLevel level);
        bool IsAuthorized(AuthorizationLevel level);
        bool IsAuthorized(Path path, AuthorizationLevel level);
        bool IsAuthorized(Type type, AuthorizationLevel level);
        bool IsAuthorized(Type type, Path path, AuthorizationLevel level);

        bool IsFeatureAuthorized(String name);
        bool IsFeatureAuthorized(Type type, String name);
    }
}
