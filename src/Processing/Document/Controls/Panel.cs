using iTextSharp.text;
using iTextSharp.text.pdf;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    /// <summary>
    /// A plain styled box whose output comes only from its children.
    /// </summary>
    public class Panel : StylableControl
    {
        public Panel() : base() { }


    }
}
