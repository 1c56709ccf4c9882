using System;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Names the exporter type used for a class; the extension is optional.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomExporterAttribute : MappingAttribute
    {
        public CustomExporterAttribute(Type exporterType)
        {
            ExporterType = exporterType;
        }

        public string Extension { get; set; }

        public Type ExporterType { get; private set; }
    }
}
