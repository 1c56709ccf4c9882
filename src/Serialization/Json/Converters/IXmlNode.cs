namespace CALRIBEX.TELRARA.Serialization.Json.Converters
{
    /// <summary>
    /// Base of the XML node wrappers IXmlDeclaration and IXmlElement.
    /// </summary>
    internal interface IXmlNode
    {
    }
}
