using System;

namespace CALRIBEX.TELRARA.Mapping
{
    /// <summary>
    /// Both properties have private setters and no constructor sets them, so they stay null.
    /// </summary>
    public class ComplexPropertyControlSetting
    {
        public string ResourceUrl { get; private set; }

        public string Format { get; private set; }
    }

    /// <summary>
    /// Describes the input control used for values of the given type.
    /// </summary>
    public class PrimaryTypeInputControlSetting
    {
        public PrimaryTypeInputControlSetting(Type type, string format, string resourceUrl)
        {
            Type = type;
            Format = format;
            ResourceUrl = resourceUrl;
        }

        public string ResourceUrl { get; private set; }

        public Type Type { get; private set; }

        public string Format { get; private set; }
    }

    /// <summary>
    /// Describes the input control used for a complex type, built from a format and a resource URL.
    /// </summary>
    public class ComplexTypeInputControlSetting
    {
        public ComplexTypeInputControlSetting(string format, string resourceUrl)
        {
            Format = format;
            ResourceUrl = resourceUrl;
        }

        public string ResourceUrl { get; private set; }

        /// <summary>
        /// Expecting string format format that takes single selected item as a parameter.
        /// </summary>
        public string Format { get; private set; }
    }
}
