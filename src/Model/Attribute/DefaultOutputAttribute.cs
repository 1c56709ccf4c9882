namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a property that is shown by default.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class DefaultOutputAttribute : MappingAttribute
    {
    }
}
