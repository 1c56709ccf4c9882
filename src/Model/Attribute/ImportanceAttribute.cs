namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Importance of a property.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class ImportanceAttribute : MappingAttribute
    {
        /// <summary>
        /// Set once in the constructor; AttributeUsage allows the attribute on properties only.
        /// </summary>
        public ImportanceLevel Level { get; private set; }

        public ImportanceAttribute(ImportanceLevel level)
        {
            Level = level;
        }
    }
}
