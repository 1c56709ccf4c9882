namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Persisted property whose value the database generates as an identity.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class PersistedGeneratedIdentifierAttribute : PersistedPropertyAttribute
    {
        public int StartIndex { get; set; }

        /// <summary>
        /// Increment of the identity.
        /// </summary>
        public int Seed { get; set; }

        public bool Clustered { get; set; }
    }
}
