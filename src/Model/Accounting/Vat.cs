using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting
{
    /// <summary>
    /// Vat tarrif.
    /// </summary>
    [PersistedEntity(QueryString = "Enabled == true"), ModuleItem("Module_Administration", SubModuleName = "Accounting"), Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](8,16)")]
    public class Vat : BasicTitleDescriptionItem
    {

        /// <summary>
        /// New rates start enabled, so they pass the Enabled == true query filter declared on the
        /// entity.
        /// </summary>
        public override void SetDefaultValues()
        {
            Enabled = true;
        }
        /// <summary>
        /// Tarrif percentage.
        /// </summary>
        [PersistedState, DeniedPermissions(AuthorizationLevel.Update), DefaultSortValue]
        public virtual decimal Percentage { get; set; }

        /// <summary>
        /// True if this resource is shown to the user.
        /// </summary>
        [PersistedState]
        public virtual bool Enabled { get; set; }
    }
}
