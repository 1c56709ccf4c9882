using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting
{
    /// <summary>
    /// General information about the organisation this administration is administering.
    /// </summary>
    public class OrganisationInformation
    {
        /// <summary>
        /// Name of the organisation.
        /// </summary>
        [PersistedState(Name="OrganisationName")]
        public virtual string Name { get; set; }

        /// <summary>
        /// Coc number of the organisation.
        /// </summary>
        [PersistedState]
        public virtual string COCNumber { get; set; }

        /// <summary>
        /// Vat number of the organisation.
        /// </summary>
        [PersistedState]
        public virtual string VATNumber { get; set; }

        /// <summary>
        /// First addressline of the organisation.
        /// </summary>
        [PersistedState]
        public virtual string AddressLine1 { get; set; }

        /// <summary>
        /// Second addressline of the organisation.
        /// </summary>
        [PersistedState]
        public virtual string AddressLine2 { get; set; }
    }
}
