namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a property as a static filter.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class StaticFilterAttribute : MappingAttribute
    {
    }
}
