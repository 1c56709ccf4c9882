using System;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Module;

namespace CALRIBEX.TELRARA.Model.CMS
{
    [ModuleItem("Module_Administration",SubModuleName="Module_CMS")]
    [PersistedEntity]
    [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](8,9)")]
    public class MenuItem : HierarchyTitleDescriptionItem<MenuItem>
    {
        [PersistedState]
        public virtual string Url { get; set; }

        /// <summary>
        /// Shows the code before the name, e.g. code "2" and name "Contact" give "2. Contact".
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}. {1}", Code, Name);
        }
    }
}
