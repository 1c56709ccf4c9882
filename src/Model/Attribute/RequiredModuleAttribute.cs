using System;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Declared on the assembly, once per module type the assembly needs registered.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class RequiredModuleAttribute : System.Attribute
    {
        public Type Type { get; private set; }

        public RequiredModuleAttribute(Type type)
        {
            Type = type;
        }
    }
}
