/*
 * Writes a summary as HTML to a System.Web.UI HtmlTextWriter.
 */
using System.Web.UI;

namespace CALRIBEX.TELRARA.Model
{
    public interface ISummaryProvider
    {
        void WriteSummary(HtmlTextWriter writer);
    }
}
