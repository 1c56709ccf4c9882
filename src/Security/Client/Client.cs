using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Security.Principal;

namespace CALRIBEX.TELRARA.Security.Client
{
    /// <summary>
    /// An application that calls the API. The key issuer named by IssuerName authenticates it by
    /// ClientKey; Profile names the access policies it gets (comma separated).
    /// </summary>
    [PersistedEntity(PersistMode = PersistMode.RootClass)]
    public abstract class Client : StorableObject, IProfileContainer
    {
        [Required]
        [PersistedProperty(Unique = true)]
        [Searchable]
        public virtual string Name { get; set; }

        [PersistedState]
        public virtual bool IsEnabled { get; set; }

        [PersistedProperty(Length = 255)]
        public virtual string ClientKey { get; set; }

        [PersistedState]
        public virtual string Profile { get; set; }

        [PersistedState]
        public virtual TechnicalContact TechnicalContact { get; set; }

        /// <summary>
        /// The name of the key issuer that authenticates this client.
        /// </summary>
        public abstract string IssuerName { get; }

        public virtual IEnumerable<string> GetProfiles()
        {
            return (Profile ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(i => i.Trim());
        }

        public virtual bool HasProfile(string name)
        {
            return GetProfiles().Contains(name);
        }
    }
}
