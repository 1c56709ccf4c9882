using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CALRIBEX.TELRARA.API.Serializer
{
    public class ToLowerStringEnumConverter : StringEnumConverter
    {
        private Type _type;

        public ToLowerStringEnumConverter(Type type)
        {
            _type = type;
        }

        private string GetValue(Enum value)
        {
            // The member name is written, never the numeric value.
            return Enum.GetName(_type, value).ToCamelCase();
        }

        public override void WriteJson(JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            string enumVal = GetValue((Enum)value);
            writer.WriteValue(enumVal);
        }

        /// <summary>
        /// Flags enums are excluded because combined values have no single member name.
        /// </summary>
        public override bool CanConvert(System.Type objectType)
        {
            return objectType.IsEnum && !objectType.IsDefined<FlagsAttribute>(true);
        }
    }
}
