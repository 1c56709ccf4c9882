namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks the identifier property of an entity; Name sets its column name.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class IdentifierAttribute : MappingAttribute
    {
        public string Name { get; set; }
    }
}
