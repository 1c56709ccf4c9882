using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using CALRIBEX.TELRARA.Config.Attribute;

namespace CALRIBEX.TELRARA.Config
{
    /// <summary>
    /// Configuration sections kept as XML files in the working directory, each named after its
    /// [ConfigurationRoot] (else its class name): "{root}.xml".
    /// </summary>
    public static class Configuration
    {
        private static string GetFileName<T>()
        {
            var root = typeof(T).GetCustomAttribute<ConfigurationRootAttribute>();
            string name = root != null ? root.Name : typeof(T).Name;
            return System.IO.Path.Combine(Application.Configuration.Environment.WorkingDirectory.FullName, name + ".xml");
        }

        public static bool Exists<T>()
        {
            return File.Exists(GetFileName<T>());
        }

        /// <summary>
        /// A section that was never saved loads as a new instance.
        /// </summary>
        public static T Load<T>() where T : new()
        {
            string fileName = GetFileName<T>();
            if (!File.Exists(fileName)) return new T();
            using (var stream = File.OpenRead(fileName))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static void Save<T>(T section)
        {
            string fileName = GetFileName<T>();
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fileName));
            using (var stream = File.Create(fileName))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, section);
            }
        }
    }
}
