using System;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Names a property to copy a value from, optionally along a path.
    /// </summary>
    public class AutoFillFromAttribute : MappingAttribute
    {
        public string PropertyName { get; private set; }
        public string Path { get; set; }
        /// <summary>
        /// When true, the copy only fills an empty target.
        /// </summary>
        public bool OnlyWhenEmpty { get; set; }

        public AutoFillFromAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public AutoFillFromAttribute(string propertyName, string path)
        {
            PropertyName = propertyName;
            Path = path;
        }
    }
}
