using System;
using System.Web.UI;
using System.IO;

namespace CALRIBEX.TELRARA.Model
{
    public static class ISummaryProviderExtensions
    {
        /// <summary>
        /// Renders the item's summary as HTML. Any exception is logged and swapped for a fixed
        /// message, so callers always get a string.
        /// </summary>
        public static string GetSummary(this ISummaryProvider item)
        {
            var sw = new StringWriter();
            var hw = new HtmlTextWriter(sw);
            try
            {
                item.WriteSummary(hw);
                return sw.ToString();
            }
            catch (Exception ex)
            {
                CALRIBEX.TELRARA.Diagnostics.Logging.TraceError(item.GetType(), ex);
                return Resources.ExceptionMessage.FailedToGenerateSummary;
            }            
        }
    }
}
