/*
 * Persisted bank entity in the Accounting module whose display text is its inherited Name.
 */
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking
{
    [PersistedEntity]
    [ModuleItem("Accounting")]
    public class Bank : TitleDescriptionItem
    {
        public override string ToString() { return Name; }
    }
}
