namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// The property is available only while the named property has the given value.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class ConditionalAvailabilityAttribute : MappingAttribute
    {
        public string PropertyName { get; private set; }

        public bool Value { get; private set; }

        public ConditionalAvailabilityAttribute(string propertyName, bool value)
        {
            PropertyName = propertyName;
            Value = value;
        }
    }
}
