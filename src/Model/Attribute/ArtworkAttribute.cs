namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Icon of a class, property or method.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Property | System.AttributeTargets.Method)]
    public class ArtworkAttribute : MappingAttribute
    {
        public string Url { get; private set; }

        public ArtworkAttribute(string url)
        {
            Url = url;
        }
    }
}
