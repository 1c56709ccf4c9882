using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace CALRIBEX.TELRARA.API.Serializer
{
    public class SerializationException : Exception
    {
        public SerializationException(string message) : base(message)
        {
        }

        public SerializationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Newtonsoft-based serializer. The API context and the applySecurity flag are not used by
    /// these overrides.
    /// </summary>
    public class JsonSerializer : Serializer
    {
        /// <summary>
        /// Shared instance. It holds no state, because every call builds its own Newtonsoft
        /// serializer.
        /// </summary>
        private static JsonSerializer _default = new JsonSerializer();

        public JsonSerializer()
        {
        }

        public static JsonSerializer Default => _default;

        public override void Write(IAPIContext context, object instance, Stream stream, bool applySecurity)
        {
            Write(instance, stream);
        }

        public override object Read(IAPIContext context, Type type, Stream stream)
        {
            return Read(type, stream);
        }

        public override object ReadDynamic(IAPIContext context, Stream stream)
        {
            return ReadDynamic(stream);
        }

        public void Write(object instance, Stream stream)
        {
            // A null instance writes nothing at all, not the JSON literal null.
            if (instance != null)
            {
                // The StreamWriter is flushed but not disposed, which leaves the caller's stream
                // open.
                var jsonWriter = new JsonTextWriter(new StreamWriter(stream));
                var jsonSerializer = new Newtonsoft.Json.JsonSerializer()
                {
                    ContractResolver = new DefaultJsonContractResolver(),
                };
                jsonSerializer.Converters.Add(new IsoDateTimeConverter());
                jsonSerializer.Converters.Add(new ColorConverter());

                jsonSerializer.Serialize(jsonWriter, instance);
                jsonWriter.Flush();
            }
        }
        public object Read(Type type, Stream stream)
        {
            try
            {
                var reader = new StreamReader(stream);
                // Rewinds to the start, so the stream must be seekable. Bytes read earlier are
                // read again.
                reader.BaseStream.Seek(0, SeekOrigin.Begin);

                return new Newtonsoft.Json.JsonSerializer()
                {
                    ContractResolver = new DefaultJsonContractResolver(),
                }.Deserialize(reader, type);
            }
            catch (Exception ex)
            {
                // Every failure, including malformed JSON, surfaces as SerializationException with
                // the original as inner exception.
                throw new SerializationException(ex.Message, ex);
            }
        }

        public object ReadDynamic(Stream stream)
        {
            try
            {
                // The converter turns the incoming camelCase names into PascalCase ExpandoObject
                // members.
                var settings = new JsonSerializerSettings
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver(),
                };
                settings.Converters = new List<JsonConverter>();
                settings.Converters.Add(new CamelCaseToPascalCaseExpandoObjectConverter());
                var reader = new StreamReader(stream);
                reader.BaseStream.Seek(0, SeekOrigin.Begin);

                return JsonConvert.DeserializeObject<ExpandoObject>(reader.ReadToEnd(),settings);
            }
            catch (Exception ex)
            {
                throw new SerializationException(ex.Message, ex);
            }
        }
    }
}
