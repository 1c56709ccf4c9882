using System;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Declared once on the assembly, naming the type that sets anonymous access.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AnonymousAccessPolicyAttribute:System.Attribute
    {
        public Type Type { get; private set; }

        public AnonymousAccessPolicyAttribute(Type type)
        {
            Type = type;
        }
    }
}
