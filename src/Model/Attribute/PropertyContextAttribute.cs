namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Names the context (e.g. "DateTime", "Html", "Email") in which a value is shown and edited.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Parameter | System.AttributeTargets.Class)]
    public class PropertyContextAttribute : MappingAttribute
    {
        public string Context { get; private set; }

        public System.Type Type { get; private set; }

        public PropertyContextAttribute(string context)
        {
            Context = context;
        }

        public PropertyContextAttribute(string context, System.Type type)
        {
            Context = context;
            Type = type;
        }
    }
}
