namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Composite format string (e.g. "{0:C}") used to show a property's value.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class FormatStringAttribute : MappingAttribute
    {
        public string Format { get; private set; }

        public FormatStringAttribute(string format)
        {
            Format = format;
        }
    }
}
