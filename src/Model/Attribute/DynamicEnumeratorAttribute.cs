namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Indicates that the value of a property or parameter is chosen from an enumeration of entities.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Parameter)]
    public class DynamicEnumeratorAttribute : System.Attribute
    {
        /// <summary>
        /// All four settings are optional named arguments, so an empty usage leaves every one null.
        /// </summary>
        public DynamicEnumeratorAttribute()
        {
        }

        /// <summary>
        /// Stays null unless supplied; this attribute only stores it.
        /// </summary>
        public string ForeignPath { get; set; }

        public string QueryString { get; set; }

        public string QueryMethod { get; set; }

        public string SelectionProperty { get; set; }
    }
}
