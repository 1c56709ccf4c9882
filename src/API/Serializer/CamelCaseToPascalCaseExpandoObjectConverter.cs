using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CALRIBEX.TELRARA.API.Serializer
{
    /// <summary>
    /// Reads a JSON object into an ExpandoObject whose member names are Pascal-cased ("name" gives
    /// "Name", "id" gives "ID"), the reverse of DefaultJsonContractResolver; nested objects and
    /// arrays are read the same way.
    /// </summary>
    public class CamelCaseToPascalCaseExpandoObjectConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ExpandoObject);
        }

        /// <summary>
        /// Newtonsoft never writes through this converter, so WriteJson is not reached during
        /// serialization.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        public override void WriteJson(JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            return ToValue(JToken.Load(reader));
        }

        private static object ToValue(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    IDictionary<string, object> result = new ExpandoObject();
                    foreach (JProperty property in ((JObject)token).Properties())
                        result[ToPascalCase(property.Name)] = ToValue(property.Value);
                    return result;
                case JTokenType.Array:
                    // Arrays become List<object>, with every element converted the same way.
                    return token.Select(ToValue).ToList();
                default:
                    // Primitive tokens give their CLR value, and a JSON null gives null.
                    return ((JValue)token).Value;
            }
        }

        private static string ToPascalCase(string name)
        {
            // Only the exact name "id" becomes "ID". Other names only get their first letter
            // upper-cased, e.g. "userId" gives "UserId". An empty name throws
            // IndexOutOfRangeException.
            if (name == "id") return "ID";
            return char.ToUpperInvariant(name[0]) + name.Substring(1);
        }
    }
}
