using System.Runtime.Serialization;

namespace CALRIBEX.TELRARA.Security.AccessPolicy
{
    /// <summary>
    /// Serialized as a data contract; only members marked DataMember are sent.
    /// </summary>
    [DataContract]
    public class AccountProfileInfo
    {
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Merged policies report false here; single policies report true.
        /// </summary>
        [DataMember]
        public bool IsEditable { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Title { get; set; }
    }
}
