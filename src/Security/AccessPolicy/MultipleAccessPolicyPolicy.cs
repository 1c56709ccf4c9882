using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Security.Principal;
using System.Security.Principal;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Security.AccessPolicy
{
    /// <summary>
    /// Combines several policies into one: a check passes when any inner policy passes it, so a
    /// deny in one policy does not block an allow from another.
    /// </summary>
    public class MultipleAccessPolicyPolicy : IAccessPolicy
    {
        List<IAccessPolicy> _innerPolicies;
        PermissionSet _set = new PermissionSet();

        /// <summary>
        /// The policy list is copied once here; the merged permission set is built eagerly, so
        /// later changes to the inner policies are not reflected in GetPermissions.
        /// </summary>
        public MultipleAccessPolicyPolicy(IEnumerable<IAccessPolicy> policies)
        {
            _innerPolicies = new List<IAccessPolicy>();
            _innerPolicies.AddRange(policies);

            // Keyed by path so that entries for the same environment from different policies fold
            // into a single EnvironmentPermission.
            Dictionary<string, EnvironmentPermission> paths = new Dictionary<string, EnvironmentPermission>();

            foreach (var p in _innerPolicies)
            {
                var perms = p.GetPermissions();

                // Levels are combined with Merge, so the result holds the union of what each
                // policy grants and denies.
                _set.Allowed = AuthorizationLevelHelper.Merge(_set.Allowed, perms.Allowed);
                _set.AllowedAll = AuthorizationLevelHelper.Merge(_set.AllowedAll, perms.AllowedAll);
                _set.Denied = AuthorizationLevelHelper.Merge(_set.Denied, perms.Denied);
                _set.DeniedAll = AuthorizationLevelHelper.Merge(_set.DeniedAll, perms.DeniedAll);

                // These lists start empty on the first pass, so feature names can be added without
                // null checks.
                _set.AllowedFeatures = _set.AllowedFeatures ?? new List<string>();
                _set.DeniedFeatures = _set.DeniedFeatures ?? new List<string>();

                // Feature names are added only once, keeping each list free of duplicates when
                // several policies name the same feature.
                foreach (var n in perms.AllowedFeatures)
                    if (!_set.AllowedFeatures.Contains(n))
                        _set.AllowedFeatures.Add(n);

                foreach (var n in perms.DeniedFeatures)
                    if (!_set.DeniedFeatures.Contains(n))
                        _set.DeniedFeatures.Add(n);

                // The all-features flags can only switch on here, never off, so one policy setting
                // them is enough.
                if (perms.IsAllFeaturesAllowed)
                    _set.IsAllFeaturesAllowed = true;

                if (perms.IsAllFeaturesDenied)
                    _set.IsAllFeaturesDenied = true;

                if (perms.Permissions != null)
                {
                    foreach (EnvironmentPermission epp in perms.Permissions)
                    {
                        EnvironmentPermission ep;

                        // Path is used as a dictionary key, so an entry with a null path would
                        // throw.
                        if (paths.ContainsKey(epp.Path))
                            ep = paths[epp.Path];
                        else
                        {
                            ep = new EnvironmentPermission();
                            ep.Path = epp.Path;
                            ep.Properties = new List<PropertyPermission>();
                            paths.Add(ep.Path, ep);
                        }

                        ep.Allowed = AuthorizationLevelHelper.Merge(ep.Allowed, epp.Allowed);
                        ep.AllowedAll = AuthorizationLevelHelper.Merge(ep.AllowedAll, epp.AllowedAll);
                        ep.Denied = AuthorizationLevelHelper.Merge(ep.Denied, epp.Denied);
                        ep.DeniedAll = AuthorizationLevelHelper.Merge(ep.DeniedAll, epp.DeniedAll);

                        if (epp.IsAllFeaturesAllowed)
                            ep.IsAllFeaturesAllowed = true;

                        if (epp.IsAllFeaturesDenied)
                            ep.IsAllFeaturesDenied = true;

                        foreach (var n in epp.DeniedFeatures)
                            if (!ep.DeniedFeatures.Contains(n))
                                ep.DeniedFeatures.Add(n);

                        foreach (var n in epp.AllowedFeatures)
                            if (!ep.AllowedFeatures.Contains(n))
                                ep.AllowedFeatures.Add(n);

                        if (epp.Properties != null)
                        {
                            foreach (var p2 in epp.Properties)
                            {
                                // Properties are matched by name within one path, and the levels
                                // of matching names are merged.
                                PropertyPermission pp = ep.Properties.Where(i => i.Name == p2.Name).FirstOrDefault();

                                if (pp == null)
                                {
                                    pp = new PropertyPermission();
                                    pp.Name = p2.Name;
                                    ep.Properties.Add(pp);
                                }

                                pp.Allowed = AuthorizationLevelHelper.Merge(pp.Allowed, p2.Allowed);
                                pp.Denied = AuthorizationLevelHelper.Merge(pp.Denied, p2.Denied);
                            }
                        }
                    }
                }
            }

            // The merged list is built only after every policy has been folded in, so each path
            // appears exactly once.
            _set.Permissions = new List<EnvironmentPermission>();
            _set.Permissions.AddRange(paths.Values);
        }

        /// <summary>
        /// True as soon as any inner policy denies; with no inner policies this returns false.
        /// </summary>
        public bool IsDenied(Type entityType, AuthorizationLevel level)
        {
            foreach (var p in _innerPolicies)
                if (p.IsDenied(entityType, level))
                    return true;

            return false;
        }

        public bool IsDenied(Type entityType, Path path, AuthorizationLevel level)
        {
            foreach (var p in _innerPolicies)
                if (p.IsDenied(entityType, path, level))
                    return true;

            return false;
        }

        public bool IsAllowed(Type entityType, AuthorizationLevel level)
        {
            foreach (var p in _innerPolicies)
                if (p.IsAllowed(entityType, level))
                    return true;

            return false;
        }

        public bool IsAllowed(Type entityType, Path path, AuthorizationLevel level)
        {
            foreach (var p in _innerPolicies)
                if (p.IsAllowed(entityType, path, level))
                    return true;

            return false;
        }

        public bool IsVirtualEnvironmentAllowed(Path virtualEnvironment, AuthorizationLevel level)
        {
            foreach (var p in _innerPolicies)
                if (p.IsVirtualEnvironmentAllowed(virtualEnvironment, level))
                    return true;

            return false;
        }

        public bool IsVirtualEnvironmentDenied(Path virtualEnvironment, AuthorizationLevel level)
        {
            foreach (var p in _innerPolicies)
                if (p.IsVirtualEnvironmentDenied(virtualEnvironment, level))
                    return true;

            return false;
        }

        /// <summary>
        /// Each inner policy applies its own deny-before-allow rule, and the first one that
        /// authorizes wins. Denies from other policies are not consulted.
        /// </summary>
        public bool IsAuthorized(Type entityType)
        {
            foreach (var p in _innerPolicies)
                if (p.IsAuthorized(entityType))
                    return true;

            return false;
        }

        public bool IsAuthorized(Type entityType, Path path)
        {
            foreach (var p in _innerPolicies)
                if (p.IsAuthorized(entityType, path))
                    return true;

            return false;
        }

        public bool IsAuthorized(Type entityType, Path path, AuthorizationLevel level)
        {
            foreach (var p in _innerPolicies)
                if (p.IsAuthorized(entityType, path, level))
                    return true;

            return false;
        }

        public bool IsAuthorized(Type entityType, AuthorizationLevel level)
        {
            foreach (var p in _innerPolicies)
                if (p.IsAuthorized(entityType, level))
                    return true;

            return false;
        }

        public bool IsFeatureAuthorized(Type entityType, string name)
        {
            foreach (var p in _innerPolicies)
                if (p.IsFeatureAuthorized(entityType,name))
                    return true;

            return false;
        }

        public bool IsFeatureAllowed(Type entityType, string name)
        {
            foreach (var p in _innerPolicies)
                if (p.IsFeatureAllowed(entityType, name))
                    return true;

            return false;
        }

        public bool IsFeatureDenied(Type entityType, string name)
        {
            foreach (var p in _innerPolicies)
                if (p.IsFeatureDenied(entityType, name))
                    return true;

            return false;
        }

        public PermissionSet GetPermissions()
        {
            return _set;
        }

        public AccountProfileInfo GetInfo()
        {
            return new AccountProfileInfo() { Name = "Merged permissions", Title = "Merged permissionset", IsEditable = false };
        }

        /// <summary>
        /// Filters are chained in policy order, so each policy narrows the query the previous one
        /// returned.
        /// </summary>
        public IQueryable ApplyFilter(Type entityType, IQueryable baseFilter)
        {
            foreach (var p in _innerPolicies)
                baseFilter = p.ApplyFilter(entityType, baseFilter);

            return baseFilter;
        }

        /// <summary>
        /// Items from all policies are concatenated without removing duplicates.
        /// </summary>
        public IEnumerable<NavigationStructureItem> GetNavigationStructure(Security.Principal.IUser user, IContentPointer pointer)
        {
            List<NavigationStructureItem> _items = new List<NavigationStructureItem>();

            foreach (var p in _innerPolicies)
                _items.AddRange(p.GetNavigationStructure(user, pointer));

            return _items;
        }

        public bool IsEntityFormatAllowed(string name)
        {
            foreach (var p in _innerPolicies)
                if (p.IsEntityFormatAllowed(name))
                    return true;

            return false;
        }

        /// <summary>
        /// The first policy in order that supplies a non-null provider wins.
        /// </summary>
        public IDashboardContentProvider GetDashboardProvider()
        {
            foreach (var p in _innerPolicies)
            {
                var prov = p.GetDashboardProvider();

                if (prov != null)
                    return prov;
            }

            return null;
        }

        public IDashboardContentProvider GetDashboardProvider(Type t)
        {
            foreach (var p in _innerPolicies)
            {
                var prov = p.GetDashboardProvider(t);

                if (prov != null)
                    return prov;
            }

            return null;
        }
    }
}
