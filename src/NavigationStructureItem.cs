using System;

namespace CALRIBEX.TELRARA
{
    /// <summary>
    /// One entry of the navigation: a registered virtual environment (a filtered view on a type
    /// under a module).
    /// </summary>
    public class NavigationStructureItem
    {
        public string Name { get; set; }

        public Type Type { get; set; }

        public string ModuleName { get; set; }

        public string SubModuleName { get; set; }

        public string Artwork { get; set; }

        public string QueryString { get; set; }
    }
}
