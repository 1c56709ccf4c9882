namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a property that the quick search looks in.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class SearchableAttribute : MappingAttribute
    {
    }
}
