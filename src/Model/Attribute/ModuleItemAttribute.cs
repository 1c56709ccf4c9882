namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Places a class in a module and optionally a submodule.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class ModuleItemAttribute : MappingAttribute
    {
        public string ModuleName { get; private set; }

        public string SubModuleName { get; set; }

        public ModuleItemAttribute(string moduleName)
        {
            ModuleName = moduleName;
        }
    }
}
