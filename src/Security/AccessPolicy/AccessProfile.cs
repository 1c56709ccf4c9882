using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Security.Claim;

namespace CALRIBEX.TELRARA.Security.AccessPolicy
{
    /// <summary>
    /// The policies a user's profile names, merged into one, with the claims that narrow them per
    /// object.
    /// </summary>
    public class AccessProfile
    {
        public AccessProfile(IEnumerable<IAccessPolicy> policies, IEnumerable<IClaim> claims)
        {
            Policy = new MultipleAccessPolicyPolicy(policies);
            Claims = claims.ToList();
        }

        public IAccessPolicy Policy { get; private set; }

        public IEnumerable<IClaim> Claims { get; private set; }
    }
}
