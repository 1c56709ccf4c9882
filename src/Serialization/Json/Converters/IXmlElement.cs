/*
 * XML element node: sets attribute nodes, finds the prefix for a namespace URI, and reports
 * whether it is empty.
 */
namespace CALRIBEX.TELRARA.Serialization.Json.Converters
{
    internal interface IXmlElement : IXmlNode

	{
		void SetAttributeNode(IXmlNode attribute);

		string GetPrefixOfNamespace(string namespaceUri);

		bool IsEmpty { get; }
	}
}
