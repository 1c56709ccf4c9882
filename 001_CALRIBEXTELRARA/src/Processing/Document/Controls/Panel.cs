using CALRIBEX.TELRARA.Writer.iTextSharp;
using CALRIBEX.TELRARA.Writer.iTextSharp.pdf;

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
