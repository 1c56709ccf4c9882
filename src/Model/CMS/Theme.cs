using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CMS
{
    /// <summary>
    /// A titled, described tag that items can list under their themes.
    /// </summary>
    [ModuleItem("Module_CMS")]
    [PersistedEntity]
    public class Theme:BasicTitleDescriptionItem
    {
    }
}
