namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Names a type that may appear where the attributed class is expected.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class KnownEntityAttribute : MappingAttribute
    {
        public System.Type Type { get; private set; }

        public KnownEntityAttribute(System.Type type)
        {
            Type = type;
        }
    }
}
