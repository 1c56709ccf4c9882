using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace CALRIBEX.TELRARA.API.Serializer
{
    public class DefaultJsonContractResolver : DefaultContractResolver
    {
        public DefaultJsonContractResolver()
        {
            
        }
        private string GetCamelCaseName(string name)
        {
            // Special case, since lowering only the first letter would give "iD".
            if(name == "ID")
            {
                return "id";
            }
            // Only the first character is lowered, e.g. "Jsonrpc" becomes "jsonrpc" and
            // "ErrorCode" becomes "errorCode".
            return char.ToLowerInvariant(name[0]) + name.Substring(1);
        }

        protected override string ResolvePropertyName(string propertyName)
        {
            return GetCamelCaseName(propertyName);
        }

        protected override JsonProperty CreateProperty(
            MemberInfo member, 
            MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            // Enum properties are written as names, not numbers.
            if (property.PropertyType.IsEnum)
            {
                property.Converter = new ToLowerStringEnumConverter(property.PropertyType);
            }
            return property;
        }
    }
}
