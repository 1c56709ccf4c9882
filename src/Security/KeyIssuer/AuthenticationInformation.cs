using CALRIBEX.TELRARA.Security.AccessPolicy;
using CALRIBEX.TELRARA.Security.Client;
using CALRIBEX.TELRARA.Security.Principal;
using System.Security.Principal;

namespace CALRIBEX.TELRARA.Security.KeyIssuer
{
    /// <summary>
    /// Carries the resolved client and user together with the access policy of each.
    /// </summary>
    public class AuthenticationInformation
    {
        public Client.Client Client { get; set; }

        public IAccessPolicy ClientPolicy { get; set; }

        public IUser User { get; set; }

        public IAccessPolicy UserPolicy { get; set; }
    }
}
