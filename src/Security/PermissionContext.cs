using CALRIBEX.TELRARA.API.Handler;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Security.AccessPolicy;
using CALRIBEX.TELRARA.Security.Claim;
using CALRIBEX.TELRARA.Security.KeyIssuer;
using CALRIBEX.TELRARA.Security.Principal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALRIBEX.TELRARA.Security
{
    /// <summary>
    /// The permissions of one request: the authenticated client and user, the policy they act
    /// with (the user's, or the client's when no user signed in) and the claims on the content
    /// the request points at. Without a policy nothing is authorized. As ISecurityProfile it
    /// answers for the current Pointer.
    /// </summary>
    public class PermissionContext : IPermissionContext, ISecurityProfile
    {
        private static readonly AuthorizationLevel[] Levels = { AuthorizationLevel.Select, AuthorizationLevel.Insert, AuthorizationLevel.Update, AuthorizationLevel.Delete, AuthorizationLevel.Query, AuthorizationLevel.Execute };

        private AuthenticationInformation _info;
        private IEnumerable<IClaim> _claims;

        public PermissionContext(AuthenticationInformation info, IEnumerable<IClaim> claims)
        {
            _info = info ?? new AuthenticationInformation();
            _claims = claims ?? new IClaim[0];
        }

        /// <summary>
        /// Authenticates the token with the key issuer its name picks and gives the client and the
        /// user the policies of their profiles. No token, or one that matches nothing, gives an
        /// anonymous context.
        /// </summary>
        public static PermissionContext Create(SecurityMapping mapping, RawToken token)
        {
            var info = KeyIssuers.Authenticate(mapping.KeyIssuers, token) ?? new AuthenticationInformation();
            AccessProfile profile = null;

            if (info.Client != null)
            {
                profile = mapping.GetAccessProfile(info.Client);
                info.ClientPolicy = profile.Policy;
            }

            if (info.User != null)
            {
                profile = mapping.GetAccessProfile(info.User);
                info.UserPolicy = profile.Policy;
            }

            return new PermissionContext(info, profile == null ? null : profile.Claims);
        }

        public Client.Client Client
        {
            get { return _info.Client; }
        }

        public IUser User
        {
            get { return _info.User; }
        }

        /// <summary>
        /// The content the request points at; set by the pipeline.
        /// </summary>
        public IContentPointer Pointer { get; set; }

        /// <summary>
        /// The policy the request acts with.
        /// </summary>
        public IAccessPolicy UserPolicy
        {
            get { return _info.UserPolicy ?? _info.ClientPolicy; }
        }

        public ISecurityProfile AuthorizationContext
        {
            get { return this; }
        }

        public void SetClient(Client.Client client)
        {
            _info.Client = client;
        }

        /// <summary>
        /// A signed-in user must be allowed to sign in; a client must be enabled. Nobody
        /// authenticated means no login.
        /// </summary>
        public bool IsAllowedLogin()
        {
            if (Client != null && !Client.IsEnabled)
                return false;

            if (User != null)
                return User.IsAllowedLogin();

            return Client != null;
        }

        /// <summary>
        /// With a pointer: some level on its type is authorized and its claims do not deny it all.
        /// Without one: the request has a policy.
        /// </summary>
        public bool IsAuthorized()
        {
            if (UserPolicy == null)
                return false;

            if (Pointer == null)
                return true;

            Type type = GetPointerType(Pointer);

            return !GetClaimPermission(Pointer).IsDenied(AuthorizationLevel.FullControl) && Levels.Any(l => UserPolicy.IsAuthorized(type, l));
        }

        /// <summary>
        /// The claims on the pointed object come first: what they deny is refused, what they allow
        /// is granted; the rest is the policy's decision.
        /// </summary>
        public bool IsAuthorized(IContentPointer pointer, AuthorizationLevel level)
        {
            if (UserPolicy == null || pointer == null)
                return false;

            var claims = GetClaimPermission(pointer);

            if (claims.IsDenied(level))
                return false;

            if (claims.IsAllowed(level))
                return true;

            return UserPolicy.IsAuthorized(GetPointerType(pointer), level);
        }

        public bool IsAuthorized(AuthorizationLevel level)
        {
            return IsAuthorized(Pointer, level);
        }

        /// <summary>
        /// A member of the pointed object, such as a property or a method (Execute).
        /// </summary>
        public bool IsAuthorized(Path path, AuthorizationLevel level)
        {
            if (UserPolicy == null || Pointer == null)
                return false;

            var claims = GetClaimPermission(Pointer);

            if (claims.IsDenied(path, level))
                return false;

            if (claims.IsAllowed(path, level))
                return true;

            return UserPolicy.IsAuthorized(GetPointerType(Pointer), path, level);
        }

        public bool IsAuthorized(Type type, AuthorizationLevel level)
        {
            return UserPolicy != null && UserPolicy.IsAuthorized(type, level);
        }

        public bool IsAuthorized(Type type, Path path, AuthorizationLevel level)
        {
            return UserPolicy != null && UserPolicy.IsAuthorized(type, path, level);
        }

        public bool IsAnyAuthorized(Type type)
        {
            return UserPolicy != null && UserPolicy.IsAuthorized(type);
        }

        public bool IsAnyAuthorized(Type type, Path path)
        {
            return UserPolicy != null && UserPolicy.IsAuthorized(type, path);
        }

        public bool IsFeatureAuthorized(string name)
        {
            return Pointer != null && IsFeatureAuthorized(GetPointerType(Pointer), name);
        }

        public bool IsFeatureAuthorized(Type type, string name)
        {
            return UserPolicy != null && UserPolicy.IsFeatureAuthorized(type, name);
        }

        public AuthorizationLevel GetAllowedLevel(Type entityType)
        {
            return GetLevel(l => UserPolicy.IsAllowed(entityType, l));
        }

        public AuthorizationLevel GetAllowedLevel(Type entityType, Path path)
        {
            return GetLevel(l => UserPolicy.IsAllowed(entityType, path, l));
        }

        public AuthorizationLevel GetDeniedLevel(Type entityType)
        {
            return GetLevel(l => UserPolicy.IsDenied(entityType, l));
        }

        public AuthorizationLevel GetDeniedLevel(Type entityType, Path path)
        {
            return GetLevel(l => UserPolicy.IsDenied(entityType, path, l));
        }

        public PermissionSet GetPermissions()
        {
            return UserPolicy == null ? new PermissionSet() : UserPolicy.GetPermissions();
        }

        public IQueryable ApplyDataFilter(Type entityType, IQueryable query)
        {
            return UserPolicy == null ? query : UserPolicy.ApplyFilter(entityType, query);
        }

        public IEnumerable<NavigationStructureItem> GetNavigationStructure(IContentPointer pointer)
        {
            return UserPolicy == null ? new NavigationStructureItem[0] : UserPolicy.GetNavigationStructure(User, pointer);
        }

        public bool IsEntityFormatAllowed(string name)
        {
            return UserPolicy != null && UserPolicy.IsEntityFormatAllowed(name);
        }

        /// <summary>
        /// The handler of the entity store format of that name when the policy allows the format;
        /// null otherwise.
        /// </summary>
        public IEntityStoreFormatHandler GetEntityStoreFormat(string name)
        {
            var format = IsEntityFormatAllowed(name) ? Application.Current.Mapping.API.GetEntityStoreFormat(name) : null;
            return format == null ? null : format.Handler;
        }

        #region ISecurityProfile (the current pointer)

        bool ISecurityProfile.IsDenied(AuthorizationLevel level)
        {
            return Pointer != null && (GetClaimPermission(Pointer).IsDenied(level) || (UserPolicy != null && UserPolicy.IsDenied(GetPointerType(Pointer), level)));
        }

        bool ISecurityProfile.IsDenied(Path path, AuthorizationLevel level)
        {
            return Pointer != null && (GetClaimPermission(Pointer).IsDenied(path, level) || (UserPolicy != null && UserPolicy.IsDenied(GetPointerType(Pointer), path, level)));
        }

        bool ISecurityProfile.IsAllowed(AuthorizationLevel level)
        {
            return Pointer != null && (GetClaimPermission(Pointer).IsAllowed(level) || (UserPolicy != null && UserPolicy.IsAllowed(GetPointerType(Pointer), level)));
        }

        bool ISecurityProfile.IsAllowed(Path path, AuthorizationLevel level)
        {
            return Pointer != null && (GetClaimPermission(Pointer).IsAllowed(path, level) || (UserPolicy != null && UserPolicy.IsAllowed(GetPointerType(Pointer), path, level)));
        }

        bool ISecurityProfile.IsAuthorized(Path path)
        {
            return Pointer != null && IsAnyAuthorized(GetPointerType(Pointer), path);
        }

        bool ISecurityProfile.IsFeatureAllowed(string name)
        {
            return Pointer != null && UserPolicy != null && UserPolicy.IsFeatureAllowed(GetPointerType(Pointer), name);
        }

        bool ISecurityProfile.IsFeatureDenied(string name)
        {
            return Pointer != null && UserPolicy != null && UserPolicy.IsFeatureDenied(GetPointerType(Pointer), name);
        }

        #endregion

        private AuthorizationLevel GetLevel(Func<AuthorizationLevel, bool> test)
        {
            AuthorizationLevel level = AuthorizationLevel.Undefined;

            if (UserPolicy != null)
            {
                foreach (var l in Levels.Where(test))
                    level = AuthorizationLevelHelper.Merge(level, l);
            }

            return level;
        }

        /// <summary>
        /// What the claims that apply to the pointed object deny and allow.
        /// </summary>
        private EnvironmentPermission GetClaimPermission(IContentPointer pointer)
        {
            var permission = new EnvironmentPermission();

            foreach (var claim in _claims.Where(i => i.CanApply(pointer)))
                claim.Apply(pointer, permission);

            return permission;
        }

        private static Type GetPointerType(IContentPointer pointer)
        {
            var instance = pointer.GetWorkingObject();

            return instance == null ? typeof(object) : instance.GetType();
        }
    }
}
