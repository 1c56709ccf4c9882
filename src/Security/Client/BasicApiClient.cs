using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Extension;
using CALRIBEX.TELRARA.Utility;
using CALRIBEX.TELRARA.Security.AccessPolicy;
using CALRIBEX.TELRARA.Security.Principal;
using System.Collections.Generic;
using System.Web;

namespace CALRIBEX.TELRARA.Security.Client
{
    /// <summary>
    /// Client whose users sign in by login. Users is the persisted relation of accounts tied to
    /// this client.
    /// </summary>
    [PersistedEntity]
    public class BasicApiClient : Client
    {
        [PersistedRelation]
        [InsertPath]
        [Artwork( "library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](2,23)" )]
        [Importance(ImportanceLevel.High)]
        public virtual ICollection<User> Users { get; set; }

        /// <summary>
        /// Fixed issuer name that tells this client type apart from "apikey".
        /// </summary>
        public override string IssuerName
        {
            get
            {
                return "basic";
            }
        }
    }
}
