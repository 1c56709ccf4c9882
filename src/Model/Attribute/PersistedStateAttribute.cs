namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a property as persisted; Name overrides the table or column name.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class PersistedStateAttribute : MappingAttribute
    {
        public string Name { get; set; }
    }
}
