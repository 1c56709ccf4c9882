namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Persisted property with column settings.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class PersistedPropertyAttribute : PersistedStateAttribute
    {
        public int Length { get; set; }

        /// <summary>
        /// Column length; when above 0 it is used instead of Length.
        /// </summary>
        public int StoreLength { get; set; }

        public bool Unique { get; set; }

        public bool ReadOnly { get; set; }
    }
}
