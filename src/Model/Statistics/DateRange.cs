using CALRIBEX.TELRARA.Model.Attribute;
using System;

namespace CALRIBEX.TELRARA.Model.Statistics
{
    /// <summary>
    /// A plain start and end pair with no check on their order.
    /// </summary>
    public class DateRange 
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }
}
