using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.Security.Principal;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Security.AccessPolicy
{
    /// <summary>
    /// Defines the partial set of permission.
    /// </summary>
    public abstract class AccessPolicy : IAccessPolicy
    {
        /// <summary>
        /// Shared full access policy.
        /// </summary>
        public static readonly BuiltIn.FullAccessPolicy FullAccess = new BuiltIn.FullAccessPolicy();

        /// <summary>
        /// Filters registered from Set; they run in the order they were registered.
        /// </summary>
        private List<IDataFilter> _filters = new List<IDataFilter>();
        private List<string> _allowedApis = new List<string>();

        private Dictionary<Type, IDashboardContentProvider> _environmentDashboardProviders = new Dictionary<Type, IDashboardContentProvider>();
        /// <summary>
        /// No code in this class reads or writes this cache.
        /// </summary>
        private Dictionary<string, CachedPermission> _cache = new Dictionary<string, CachedPermission>();
        private IDashboardContentProvider _dashboardProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPolicy"/> class.
        /// </summary>
        public AccessPolicy()
        {
            AllowedFeatures = new List<string>();
            DeniedFeatures = new List<string>();
            // Set runs from the base constructor, before the constructor body of a subclass. A
            // subclass's own fields are not yet initialized from its constructor at that point.
            Set();
        }

        protected abstract void Set();

        /// <summary>
        /// T must have a parameterless constructor. A type that does not implement IDataFilter adds
        /// a null entry.
        /// </summary>
        protected void RegisterDataFilter<T>()
        {
            var v = Activator.CreateInstance(typeof(T)) as IDataFilter;
            _filters.Add(v);
        }

        protected void SetGlobalDashboardProvider<T>() where T : IDashboardContentProvider
        {
            _dashboardProvider = Activator.CreateInstance<T>();
        }

        protected void RegisterDashboardProvider<TEntity, TProvider>() where TEntity : IEntity where TProvider : IDashboardContentProvider
        {
            Type t = typeof(TEntity);

            // Only one dashboard provider is allowed per entity type; registering a second one
            // throws ConfigurationException.
            if (_environmentDashboardProviders.ContainsKey(t))
                throw new Config.ConfigurationException(string.Format("{0} already has a dashboard assigned", t.Name));

            _environmentDashboardProviders.Add(t, Activator.CreateInstance<TProvider>());
        }

        public IDashboardContentProvider GetDashboardProvider(Type t)
        {
            if (!_environmentDashboardProviders.ContainsKey(t))
                return null;

            return _environmentDashboardProviders[t];
        }

        /// <summary>
        /// Grants every format handler the model store knows at the moment Set runs.
        /// </summary>
        protected void RegisterAllApiHandlers()
        {
            foreach (var v in ModelStore.GetEntityStoreFormatHandlers())
                RegisterApiHandler(v);
        }

        protected void RegisterApiHandler(string name)
        {
            if (!_allowedApis.Contains(name))
                _allowedApis.Add(name);
        }

        private EnvironmentPermissionConfigurator SetMultiple(params Type[] types)
        {
            List<EnvironmentPermission> _permissions = new List<EnvironmentPermission>();

            foreach (var v in types)
            {
                var p = GetPermissionSet(v);

                if (p == null)
                {
                    p = new EnvironmentPermission();
                    p.Path = v.GetPath().ToString();
                    Permissions.Add(p);
                }

                _permissions.Add(p);
            }

            return new EnvironmentPermissionConfigurator(_permissions.ToArray());
        }

        /// <summary>
        /// Returns the existing entry for T's path if there is one, so repeated Set&lt;T&gt;()
        /// calls configure the same permission.
        /// </summary>
        protected EnvironmentPermissionConfigurator<T> Set<T>()
        {
            var p = GetPermissionSet(typeof(T));

            if (p == null)
            {
                p = new EnvironmentPermission();
                p.Path = typeof(T).GetPath().ToString();
                Permissions.Add(p);
            }

            return new EnvironmentPermissionConfigurator<T>(p);
        }

        /// <summary>
        /// The path is the assembly's quick name, a dot, then the name. For example, "Core" and
        /// "Reports" give "Core.Reports".
        /// </summary>
        protected EnvironmentPermissionConfigurator<T> SetVirtualEnvironment<T>(string name)
        {
            string assemblyName = typeof(T).Assembly.GetQuickName();
            string currentPath = string.Format("{0}.{1}", assemblyName, name);
            
            var p = GetPermissionSet(currentPath);

            if (p == null)
            {
                p = new EnvironmentPermission();
                p.Path = currentPath;
                Permissions.Add(p);
            }

            return new EnvironmentPermissionConfigurator<T>(p);
        }

        /// <summary>
        /// Allows the feature.
        /// </summary>
        /// <param name="name">The name.</param>
        protected void AllowFeature(string name)
        {
            if (string.IsNullOrEmpty(name))
                return;

            // Feature names are stored upper-cased, and lookups upper-case them too, so matching
            // ignores case.
            name = name.ToUpper();

            if (!AllowedFeatures.Contains(name))
                AllowedFeatures.Add(name);
        }

        /// <summary>
        /// Denies the feature.
        /// </summary>
        /// <param name="name">The name.</param>
        protected void DenyFeature(string name)
        {
            if (string.IsNullOrEmpty(name))
                return;

            name = name.ToUpper();

            if (!DeniedFeatures.Contains(name))
                DeniedFeatures.Add(name);
        }

        /// <summary>
        /// Allows all features.
        /// </summary>
        protected void AllowAllFeatures()
        {
            IsAllFeaturesAllowed = true;
        }
        
        /// <summary>
        /// Denies all features.
        /// </summary>
        protected void DenyAllFeatures()
        {
            IsAllFeaturesDenied = true;
        }
        
        /// <summary>
        /// Allows the authorization level for all environments.
        /// </summary>
        /// <param name="level">The level.</param>
        protected void AllowAll(AuthorizationLevel level)
        {
            this.AllowedAll = level;
        }

        /// <summary>
        /// Denies the authorization level for all environments.
        /// </summary>
        /// <param name="level">The level.</param>
        protected void DenyAll(AuthorizationLevel level)
        {
            this.DeniedAll = level;
        }

        private List<string> AllowedFeatures { get; set; }
        private List<string> DeniedFeatures { get; set; }
        private bool IsAllFeaturesAllowed { get; set; }
        private bool IsAllFeaturesDenied { get; set; }

        public bool IsEntityFormatAllowed(string name)
        {
            return _allowedApis.Contains(name);
        }

        /// <summary>
        /// Gets the allowed authorization level.
        /// </summary>
        /// <value>The allowed.</value>
        private AuthorizationLevel Allowed { get; set; }

        /// <summary>
        /// Gets the allowed authorization level for all environments.
        /// </summary>
        /// <value>The allowed all.</value>
        private AuthorizationLevel AllowedAll { get; set; }

        /// <summary>
        /// Gets the denied authorization level.
        /// </summary>
        /// <value>The denied.</value>
        private AuthorizationLevel Denied { get; set; }

        /// <summary>
        /// Gets the denied authorization level for all environments.
        /// </summary>
        /// <value>The denied all.</value>
        private AuthorizationLevel DeniedAll { get; set; }

        /// <summary>
        /// Gets the permissions for a environments.
        /// </summary>
        /// <value>The permissions.</value>
        private List<EnvironmentPermission> Permissions { get; set; }

        /// <summary>
        /// Returns a instance of AccountProfileInfo that contains all
        /// the information that describes a permission
        /// </summary>
        public AccountProfileInfo GetInfo()
        {
            return new AccountProfileInfo() { Name = "Bladiebla", Title = "Ik ben een title", Description = "Ik ben een description", IsEditable = true };
        }

        private EnvironmentPermission GetPermissionSet(Type t)
        {
            string environment = t.GetPath().ToString();

            return GetPermissionSet(environment);
        }

        /// <summary>
        /// Creates the permission list lazily, because Permissions is not set in the constructor.
        /// </summary>
        private EnvironmentPermission GetPermissionSet(string path)
        {
            if (Permissions == null)
                Permissions = new List<EnvironmentPermission>();

            return Permissions.
                Where(i => i.Path == path).
                FirstOrDefault();
        }

        /// <summary>
        /// A matching entry that does not deny still falls through to the policy-wide deny levels.
        /// </summary>
        public bool IsDenied(Type entityType, AuthorizationLevel level)
        {
            var e = GetPermissionSet(entityType);

            if (e != null && e.IsDenied(level))
                return true;

            // HasFlag(level) is true only when all the flags in level are set. With a level of
            // zero it is always true.
            return this.Denied.HasFlag(level) || this.DeniedAll.HasFlag(level);
        }

        /// <summary>
        /// Like the type overload, a matching entry that does not deny still falls through to the
        /// policy-wide deny levels.
        /// </summary>
        public bool IsVirtualEnvironmentDenied(Path virtualEnvironment, AuthorizationLevel level)
        {
            var e = GetPermissionSet(virtualEnvironment.ToString());

            if (e != null && e.IsDenied(level))
                return true;

            return this.Denied.HasFlag(level) || this.DeniedAll.HasFlag(level);
        }

        public bool IsDenied(Type entityType, Path path, AuthorizationLevel level)
        {
            var e = GetPermissionSet(entityType);

            if (e != null && e.IsDenied(path, level))
                return true;

            return this.Denied.HasFlag(level) || this.DeniedAll.HasFlag(level);
        }

        /// <summary>
        /// AllowedAll is checked first, so a policy-wide grant applies even to types with no entry
        /// of their own.
        /// </summary>
        public bool IsAllowed(Type entityType, AuthorizationLevel level)
        {
            if (this.AllowedAll.HasFlag(level))
                return true;

            var e = GetPermissionSet(entityType);

            return e != null && e.IsAllowed(level);
        }

        public bool IsAllowed(Type entityType, Path path, AuthorizationLevel level)
        {
            if (this.AllowedAll.HasFlag(level))
                return true;

            var e = GetPermissionSet(entityType);

            return e != null && e.IsAllowed(path, level);
        }


        public bool IsVirtualEnvironmentAllowed(Path virtualEnvironment, AuthorizationLevel level)
        {
            if (this.AllowedAll.HasFlag(level))
                return true;

            var e = GetPermissionSet(virtualEnvironment.ToString());

            return e != null && e.IsAllowed(level);
        }

        /// <summary>
        /// The returned set shares this policy's lists, so changes made through it affect this
        /// policy.
        /// </summary>
        PermissionSet IAccessPolicy.GetPermissions()
        {
            return new PermissionSet()
            {
                Allowed = this.Allowed,
                Denied = this.Denied,
                AllowedFeatures = this.AllowedFeatures,
                DeniedFeatures = this.DeniedFeatures,
                AllowedAll = this.AllowedAll,
                DeniedAll = this.DeniedAll,
                Permissions = this.Permissions,
                IsAllFeaturesAllowed = this.IsAllFeaturesAllowed,
                IsAllFeaturesDenied = this.IsAllFeaturesDenied
            };
        }

        /// <summary>
        /// Deny is checked before allow, so a level that is both denied and allowed is refused.
        /// </summary>
        public bool IsAuthorized(Type entityType, AuthorizationLevel level)
        {
            if (IsDenied(entityType, level))
                return false;

            return IsAllowed(entityType, level);
        }

        public bool IsAuthorized(Type entityType, Path path, AuthorizationLevel level)
        {
            if (IsDenied(entityType, path, level))
                return false;

            return IsAllowed(entityType, path, level);
        }

        /// <summary>
        /// With no entry for the type, the answer comes from AllowedAll weighed against both deny
        /// levels merged together.
        /// </summary>
        public bool IsAuthorized(Type entityType)
        {
            if (IsDenied(entityType, AuthorizationLevel.FullControl))
                return false;
            
            var e = GetPermissionSet(entityType);

            if (e != null)
                return e.IsAuthorized();

            return AuthorizationLevelHelper.IsAuthorized(AllowedAll, AuthorizationLevelHelper.Merge(this.Denied, this.DeniedAll));
        }

        public bool IsAuthorized(Type entityType, Path path)
        {
            if (IsDenied(entityType, path, AuthorizationLevel.FullControl))
                return false;

            var e = GetPermissionSet(entityType);

            if (e != null)
                return e.IsAuthorized(path);

            return AuthorizationLevelHelper.IsAuthorized(AllowedAll, AuthorizationLevelHelper.Merge(this.Denied, this.DeniedAll));
        }

        public bool IsFeatureAuthorized(Type entityType, string name)
        {
            if (IsFeatureDenied(entityType, name))
                return false;

            if (IsFeatureAllowed(entityType, name))
                return true;

            return false;
        }
        /// <summary>
        /// The all-features flag is checked before the name, so it also allows a null or empty
        /// name.
        /// </summary>
        public bool IsFeatureAllowed(Type entityType, string name)
        {
            if (IsAllFeaturesAllowed)
                return true;

            if (string.IsNullOrEmpty(name))
                return false;

            name = name.ToUpper();

            if (AllowedFeatures.Contains(name))
                return true;

            var e = GetPermissionSet(entityType);

            return (e != null && e.IsFeatureAllowed(name));
        }

        public bool IsFeatureDenied(Type entityType, string name)
        {
            if (IsAllFeaturesDenied)
                return true;

            if (string.IsNullOrEmpty(name))
                return false;

            name = name.ToUpper();

            if (DeniedFeatures.Contains(name))
                return true;

            var e = GetPermissionSet(entityType);

            return (e != null && e.IsFeatureDenied(name));
        }

        public virtual IQueryable ApplyFilter(Type type, IQueryable baseFilter)
        {
            if (_filters != null)
            {
                foreach (var v in _filters.Where(i => i.CanApply(type)))
                    baseFilter = v.Apply(baseFilter);
            }

            return baseFilter;
        }

        public virtual IEnumerable<NavigationStructureItem> GetNavigationStructure(IUser user, IContentPointer pointer)
        {
            return ModelStore.GetNavigationStructure();
        }

        /// <summary>
        /// Gets the dashboard provider.
        /// </summary>
        /// <returns></returns>
        public IDashboardContentProvider GetDashboardProvider()
        {
            return _dashboardProvider;
        }
    }
}
