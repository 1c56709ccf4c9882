using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Security.Client
{
    /// <summary>
    /// Every property carries PersistedState; give any new property that should be kept with these
    /// the same attribute.
    /// </summary>
    public class TechnicalContact
    {
        [PersistedState]
        public virtual string Name { get; set; }
        [PersistedState]
        public virtual string EmailAddress { get; set; }
        [PersistedState]
        public virtual string PhoneNumber { get; set; }

    }

}
