namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Offers a property or extension method as an insert path, optionally under a named path.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Method)]
    public class InsertPathAttribute : MappingAttribute
    {
        public string Name { get; private set; }

        public InsertPathAttribute()
        {
        }

        public InsertPathAttribute(string name)
        {
            Name = name;
        }
    }
}
