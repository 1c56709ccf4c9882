using System;
using Newtonsoft.Json;
using System.Drawing;
using System.Reflection;

namespace CALRIBEX.TELRARA.API.Serializer
{
    /// <summary>
    /// Writes System.Drawing.Color as an HTML colour string through ToHtmlColor. Reading colours is
    /// not supported.
    /// </summary>
    public class ColorConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            var color = (System.Nullable<System.Drawing.Color>)value;
            if (color.HasValue)
            {
                var hex = color.Value.ToHtmlColor();
                writer.WriteValue(hex);
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanConvert(Type objectType)
        {
            if (objectType.IsCollection()) return false;
            return objectType == typeof(System.Drawing.Color);
        }
    }


}
