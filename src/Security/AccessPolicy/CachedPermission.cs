using System.Xml.Serialization;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Security.AccessPolicy
{
    /// <summary>
    /// Holds an allowed and a denied level together.
    /// </summary>
    public class CachedPermission
    {
        public AuthorizationLevel Allowed { get; set; }
        public AuthorizationLevel Denied {get;set;}
    }
}
