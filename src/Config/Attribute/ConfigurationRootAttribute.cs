using System;

namespace CALRIBEX.TELRARA.Config.Attribute
{
    /// <summary>
    /// Name of the configuration section a configuration class is stored under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigurationRootAttribute : System.Attribute
    {
        public string Name { get; private set; }

        public ConfigurationRootAttribute(string name)
        {
            Name = name;
        }
    }
}
