using System;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// A class may carry several documents; the index orders them and the renderer type produces
    /// them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class EntityDocumentAttribute : MappingAttribute
    {
        public int Index { get; private set; }

        public string GroupName { get; set; }

        public string FileName { get; private set; }

        public Type RendererType { get; private set; }

        public EntityDocumentAttribute(int index, string groupName, string filename, Type rendererType)
        {
            Index = index;
            GroupName = groupName;
            FileName = filename;
            RendererType = rendererType;
        }
    }
}
