using System;
using System.Xml.Serialization;

namespace CALRIBEX.TELRARA.Model.Statistics
{
    /// <summary>
    /// Carries an ID and an optional date; a null Date means no date was recorded.
    /// </summary>
    public class StatisticQueryResult
    {
        public StatisticQueryResult()
        {
        }
        public Guid ID
        {
            get;
            set;
        }

        public DateTime? Date
        {
            get;
            set;
        }
    }
}
