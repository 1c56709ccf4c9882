using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Diagnostics;

namespace CALRIBEX.TELRARA.API.Serializer
{
    /// <summary>
    /// Base for all serializers; the static part holds the registry of configured serializers keyed
    /// by content type.
    /// </summary>
    public abstract class Serializer : ISerializer
    {
        private static object _syncLock;
        static Serializer()
        {
            _syncLock = new object();
        }

        public abstract void Write(IAPIContext context, object instance, Stream stream, bool applySecurity);

        
        public abstract object Read(IAPIContext context, Type type, Stream stream);

        public abstract object ReadDynamic(IAPIContext context, Stream stream);

        private static volatile Dictionary<string, ISerializer> _writers;

        /// <summary>
        /// Built once on first access with double-checked locking; the second null test stops two
        /// threads from both filling the dictionary.
        /// </summary>
        internal static Dictionary<string, ISerializer> Writers
        {
            get
            {
                if (_writers == null)
                {
                    lock (_syncLock)
                    {
                        if (_writers == null)
                        {
                            Dictionary<string, ISerializer> writers = new Dictionary<string, ISerializer>();
                            foreach (NameTypeConfiguration config in Application.Configuration.API.Serializers)
                                AddWriter(writers, config.Type, config.Name);
                            _writers = writers;
                        }
                    }
                }

                return _writers;
            }
        }

        /// <summary>
        /// A configured type that does not implement ISerializer is stored as null; a duplicate
        /// content type name throws from Dictionary.Add.
        /// </summary>
        private static void AddWriter(Dictionary<string, ISerializer> writers, Type t, string contentType)
        {
            ISerializer writer = Activator.CreateInstance(t) as ISerializer;
            writers.Add(contentType, writer);
        }

        public static bool HasSerializer(string contentType)
        {
            if (string.IsNullOrEmpty(contentType))
                return false;
            return Writers.ContainsKey(contentType);
        }

        /// <summary>
        /// Walks the accepted formats in the given order and returns the first one that a
        /// serializer can serve, or null when none match.
        /// </summary>
        public static ISupportedCommunicationFormat GetSupportedContentType(IEnumerable<ICommunicationFormat> items)
        {
            foreach (ICommunicationFormat header in items)
            {  
                if ((header.MimeType == "*") || (header.MimeType == "*/*"))
                {
                    GetDefaultSerializer();

                    return new SupportedCommunicationFormat(header, GetDefaultSerializerContentType());
                }

                if (HasSerializer(header.MimeType))
                    return new SupportedCommunicationFormat(header, header.MimeType);
                
                try
                {

                    string[] splitType = header.MimeType.Split('/');
                    if (splitType[0] == "*")
                    {
                        if (splitType.Length == 1)
                        {
                            GetDefaultSerializer();
                            return new SupportedCommunicationFormat(header, GetDefaultSerializerContentType());
                        }

                        KeyValuePair<string, ISerializer> foundItem = Writers.Where(i => i.Key.EndsWith("/" + splitType[1])).FirstOrDefault();
                        // A default KeyValuePair has a null Value, so this tests whether any key
                        // matched.
                        if (foundItem.Value != null)
                            return new SupportedCommunicationFormat(header, foundItem.Key);
                    }
                    else if (splitType.Length > 1 && splitType[1] == "*")
                    {
                        KeyValuePair<string, ISerializer> foundType = Writers.Where(i => i.Key.StartsWith(splitType[0] + "/")).FirstOrDefault();
                        if (foundType.Value != null)
                            return new SupportedCommunicationFormat(header, foundType.Key);
                    }
                }
                catch
                {
                    // Any failure while matching ends the whole search with null instead of trying
                    // the remaining formats.
                    Logging.TraceError(typeof(Serializer), "Could not convert mimetype {0} to a valid serializer.", header.MimeType);
                    return null;
                }
            }

            return null;
        }

        public static ISerializer GetDefaultSerializer()
        {
            // Returns null when no serializers are configured.
            return Writers.Values.FirstOrDefault();
        }

        public static string GetDefaultSerializerContentType()
        {
            return Writers.Keys.FirstOrDefault();
        }

        public static ISerializer GetSerializer(string contentType)
        {
            if (string.IsNullOrEmpty(contentType))
                return null;
            // Keys are looked up lower-cased here but not in HasSerializer, so a mixed-case key
            // can be found by one and not the other.
            string mimeType = contentType.ToLower();
            if (Writers.ContainsKey(mimeType))
                return Writers[mimeType];
            return null;
        }

    }
}
