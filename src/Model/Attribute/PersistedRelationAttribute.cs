namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a property as a persisted relation.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class PersistedRelationAttribute : PersistedStateAttribute
    {
        /// <summary>
        /// DeleteOrphan and Lazy default to false unless they are set as named arguments.
        /// </summary>
        public PersistedRelationAttribute()
        {
        }

        /// <summary>
        /// True if orphaned items are deleted.
        /// </summary>
        public bool DeleteOrphan { get; set; }

        /// <summary>
        /// True if the relation is loaded lazily.
        /// </summary>
        public bool Lazy { get; set; }
    }
}
