using System;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Declared on the assembly; the prefix of its embedded resource names.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceNamespaceAttribute : System.Attribute
    {
        public string Name { get; private set; }

        public ResourceNamespaceAttribute(string name)
        {
            Name = name;
        }
    }
}
