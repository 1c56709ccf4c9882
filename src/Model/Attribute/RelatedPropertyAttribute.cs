namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Names the property on the related type that points back to this one.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class RelatedPropertyAttribute : MappingAttribute
    {
        public string PropertyName { get; private set; }

        public RelatedPropertyAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }
    }
}
