/*
 * Instantiates the template's content inside the given Control.
 */
using CALRIBEX.TELRARA.Processing.Document.Controls;

namespace CALRIBEX.TELRARA.Processing.Document
{
    public interface ITemplate
    {
        void InstantiateIn(Control control);
    }
}
