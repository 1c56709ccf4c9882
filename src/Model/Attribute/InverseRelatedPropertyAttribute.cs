namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks the inverse side of a relation; names the owning property on the related type.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class InverseRelatedPropertyAttribute : MappingAttribute
    {
        public string PropertyName { get; private set; }

        public InverseRelatedPropertyAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }
    }
}
