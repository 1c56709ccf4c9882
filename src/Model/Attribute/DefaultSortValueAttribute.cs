namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks the property a list is sorted on by default.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class DefaultSortValueAttribute : MappingAttribute
    {
        public OrderByMode Mode { get; set; }
    }
}
