using CALRIBEX.TELRARA.Security.AccessPolicy;
using CALRIBEX.TELRARA.Security.Principal;
using CALRIBEX.TELRARA.Security.KeyIssuer;
using System;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Security.Claim;
using System.Linq;

namespace CALRIBEX.TELRARA.Mapping
{
    /// <summary>
    /// Holds the registered key issuers, access policies and claims, and turns a user's profile
    /// names into an access profile.
    /// </summary>
    public class SecurityMapping
    {
        #region Private Fields

        private List<AccessPolicyConfiguration> _accessPolicies = new List<AccessPolicyConfiguration>();

        private Dictionary<string, Type> _keyIssuers = new Dictionary<string, Type>();

        private List<IClaim> _claims = new List<IClaim>();

        #endregion Private Fields

        #region Public Methods

        public void RegisterKeyIssuer(string name, System.Type type)
        {
            // A null or empty name is ignored without error, so the issuer is not registered.
            if (!String.IsNullOrEmpty(name))
            {
                // Names are stored lower-cased, so registering "Foo" after "foo" throws as a
                // duplicate.
                name = name.ToLower();
                if (this._keyIssuers.ContainsKey(name))
                    throw new Exception(String.Format("Key issuer {0} already exists", name));
                _keyIssuers.Add(name, type);
            }
        }

        public void RegisterKeyIssuer<T>(string name) where T : IKeyIssuer
        {
            RegisterKeyIssuer(name, typeof(T));
        }

        public void RegisterAccessPolicy<T>(string name, string title) where T : CALRIBEX.TELRARA.Security.AccessPolicy.IAccessPolicy
        {
            RegisterAccessPolicy(typeof(T), name, title);
        }

        /// <summary>
        /// One policy instance is created per registration and shared by every access profile that
        /// includes it; duplicate names are not rejected.
        /// </summary>
        public void RegisterAccessPolicy(System.Type type, string name, string title)
        {
            _accessPolicies.Add(new AccessPolicyConfiguration(name, title, null, type)
            {
                Policy = (CALRIBEX.TELRARA.Security.AccessPolicy.IAccessPolicy)Activator.CreateInstance(type)
            });
        }

        public AccessProfile GetAccessProfile(CALRIBEX.TELRARA.Security.Principal.IProfileContainer user)
        {
            // A null user gets an empty profile with no policies and no claims.
            if (user == null)
            {
                return new AccessProfile(new List<IAccessPolicy>(), new List<IClaim>());
            }
            else
            {
              var policyNames = user.GetProfiles();

                // Every registered claim is passed, whatever the user's profile names; only
                // policies are filtered by name.
                return new AccessProfile(_accessPolicies.Where(i => policyNames.Contains(i.Name)).Select(i => i.Policy), _claims.AsReadOnly() );
            }
        }

        public IEnumerable<IClaim> GetClaims(IContentPointer pointer)
        {
            return _claims.Where(i => i.CanApply(pointer));
        }

        /// <summary>
        /// The claim is instantiated once here, so the type needs a public parameterless
        /// constructor.
        /// </summary>
        public void RegisterClaim(System.Type type)
        {
            var claim = (IClaim)Activator.CreateInstance(type);
            _claims.Add(claim);
        }

        public void RegisterClaim<T>() where T : IClaim
        {
            RegisterClaim(typeof(T));
        }

        #endregion Public Methods

        #region Public Properties

        public IReadOnlyDictionary<string, Type> KeyIssuers
        {
            get
            {
                return _keyIssuers;
            }
        }

        #endregion Public Properties
    }
}
