using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// A class whose fields are described at runtime; AfterValuesSet follows the SetValue calls.
    /// </summary>
    public interface IDynamicClass
    {
        IEnumerable<DynamicClassItem> GetStructure();
        void SetValue(string name, string value);
        void AfterValuesSet();

        string GetConformationText();
    }
}
