namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a property as a persisted list.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class PersistedListAttribute : PersistedRelationAttribute
    {
        /// <summary>
        /// Query used to filter the list.
        /// </summary>
        public string QueryString { get; set; }

        /// <summary>
        /// Maximum length of the list.
        /// </summary>
        public int MaxLength { get; set; }
    }
}
