using System;

namespace CALRIBEX.TELRARA.Model.Statistics
{
    public class StatisticData
    {
        public DateTime Date
        {
            get;
            set;
        }

        public decimal Amount
        {
            get;
            set;
        }
        public override string ToString()
        {
            // Arguments are swapped on purpose: Amount comes first, then Date.
            return String.Format("{1} op {0}", Date, Amount);
        }
    }
}
