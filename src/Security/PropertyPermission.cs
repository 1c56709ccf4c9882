using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;

namespace CALRIBEX.TELRARA.Security
{
    /// <summary>
    /// Allow and deny levels for one property, identified by Name.
    /// </summary>
    [DataContract()]
    public class PropertyPermission
    {
        [DataMember()]
        public AuthorizationLevel Allowed { get; set; }
        [DataMember()]
        public AuthorizationLevel Denied { get; set; }
        /// <summary>
        /// Used as the identifier for the property this entry applies to.
        /// </summary>
        [DataMember()]
        public string Name { get; set; }
    }

}
