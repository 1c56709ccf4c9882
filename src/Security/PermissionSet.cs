using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;

namespace CALRIBEX.TELRARA.Security
{
    /// <summary>
    /// Every property is a DataMember, so all of them travel over the service contract. Lists may
    /// arrive null when a sender omits them.
    /// </summary>
    [DataContract()]
    public class PermissionSet
    {
        [DataMember()]
        public bool IsAllFeaturesAllowed { get; set; }
        [DataMember()]
        public bool IsAllFeaturesDenied { get; set; }
        [DataMember()]
        public AuthorizationLevel Allowed { get; set; }
        [DataMember()]
        public AuthorizationLevel AllowedAll { get; set; }
        /// <summary>
        /// Feature identifiers such as Feature.EXPORT; matching is by exact string.
        /// </summary>
        [DataMember()]
        public List<string> AllowedFeatures { get; set; }
        [DataMember()]
        public List<string> DeniedFeatures { get; set; }
        [DataMember()]
        public AuthorizationLevel Denied { get; set; }
        [DataMember()]
        public AuthorizationLevel DeniedAll { get; set; }
        /// <summary>
        /// Per-environment permissions carried alongside the set-level allow and deny values.
        /// </summary>
        [DataMember()]
        public List<EnvironmentPermission> Permissions { get; set; }
    }

}
