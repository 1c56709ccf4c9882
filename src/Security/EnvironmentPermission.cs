using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace CALRIBEX.TELRARA.Security
{
    /// <summary>
    /// Allow and deny levels and features for one environment (an entity type's path or a virtual
    /// environment), with per-member entries in Properties. Deny wins over allow.
    /// </summary>
    [DataContract()]
    public class EnvironmentPermission
    {
        public EnvironmentPermission()
        {
            Properties = new List<PropertyPermission>();
            AllowedFeatures = new List<string>();
            DeniedFeatures = new List<string>();
        }

        /// <summary>
        /// The environment's path; policies look entries up by it.
        /// </summary>
        [DataMember()]
        public string Path { get; set; }

        [DataMember()]
        public List<PropertyPermission> Properties { get; set; }

        /// <summary>
        /// Levels granted on the environment itself.
        /// </summary>
        [DataMember()]
        public AuthorizationLevel Allowed { get; set; }

        /// <summary>
        /// Levels granted on the environment and every member of it.
        /// </summary>
        [DataMember()]
        public AuthorizationLevel AllowedAll { get; set; }

        [DataMember()]
        public AuthorizationLevel Denied { get; set; }

        [DataMember()]
        public AuthorizationLevel DeniedAll { get; set; }

        [DataMember()]
        public bool IsAllFeaturesAllowed { get; set; }

        [DataMember()]
        public bool IsAllFeaturesDenied { get; set; }

        [DataMember()]
        public List<string> AllowedFeatures { get; set; }

        [DataMember()]
        public List<string> DeniedFeatures { get; set; }

        public void AllowAll(AuthorizationLevel level)
        {
            AllowedAll = AuthorizationLevelHelper.Merge(AllowedAll, level);
        }

        public bool IsDenied(AuthorizationLevel level)
        {
            return Denied.HasFlag(level) || DeniedAll.HasFlag(level);
        }

        /// <summary>
        /// A member is denied what its environment denies, and what its own entry denies.
        /// </summary>
        public bool IsDenied(Path path, AuthorizationLevel level)
        {
            if (IsDenied(level))
                return true;

            var p = GetProperty(path);

            return p != null && p.Denied.HasFlag(level);
        }

        public bool IsAllowed(AuthorizationLevel level)
        {
            return Allowed.HasFlag(level) || AllowedAll.HasFlag(level);
        }

        public bool IsAllowed(Path path, AuthorizationLevel level)
        {
            if (IsAllowed(level))
                return true;

            var p = GetProperty(path);

            return p != null && p.Allowed.HasFlag(level);
        }

        /// <summary>
        /// True when any level is allowed and not denied.
        /// </summary>
        public bool IsAuthorized()
        {
            return AuthorizationLevelHelper.IsAuthorized(
                AuthorizationLevelHelper.Merge(Allowed, AllowedAll),
                AuthorizationLevelHelper.Merge(Denied, DeniedAll));
        }

        public bool IsAuthorized(Path path)
        {
            AuthorizationLevel allowed = AuthorizationLevelHelper.Merge(Allowed, AllowedAll);
            AuthorizationLevel denied = AuthorizationLevelHelper.Merge(Denied, DeniedAll);

            var p = GetProperty(path);

            if (p != null)
            {
                allowed = AuthorizationLevelHelper.Merge(allowed, p.Allowed);
                denied = AuthorizationLevelHelper.Merge(denied, p.Denied);
            }

            return AuthorizationLevelHelper.IsAuthorized(allowed, denied);
        }

        /// <summary>
        /// The policy passes feature names upper-cased, as they are stored.
        /// </summary>
        public bool IsFeatureAllowed(string name)
        {
            return IsAllFeaturesAllowed || (AllowedFeatures != null && AllowedFeatures.Contains(name));
        }

        public bool IsFeatureDenied(string name)
        {
            return IsAllFeaturesDenied || (DeniedFeatures != null && DeniedFeatures.Contains(name));
        }

        /// <summary>
        /// The entry for a member, created on request. Members are named by their path text.
        /// </summary>
        internal PropertyPermission GetProperty(string name, bool create)
        {
            var p = Properties == null ? null : Properties.FirstOrDefault(i => i.Name == name);

            if (p == null && create)
            {
                if (Properties == null)
                    Properties = new List<PropertyPermission>();

                p = new PropertyPermission() { Name = name };
                Properties.Add(p);
            }

            return p;
        }

        private PropertyPermission GetProperty(Path path)
        {
            return path == null ? null : GetProperty(path.ToString(), false);
        }
    }
}
