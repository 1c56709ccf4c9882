using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting
{
    /// <summary>
    /// Custom title-description item.
    /// </summary>
    [PersistedEntity, ModuleItem("Accounting")]
    public class CostCenter : TitleDescriptionItem
    {
        /// <summary>
        /// ONLY USED ON CLIENT SIDE APPLICATIONS!
        /// </summary>
        [PersistedState, DynamicEnumerator]
        public virtual ICreditor Test { get; set; }

        /// <summary>
        /// ONLY USED ON CLIENT SIDE APPLICATIONS!
        /// </summary>
        [PersistedState]
        public virtual IList<ICreditor> Items { get; set; }
    }
}
