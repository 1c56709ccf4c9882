using System;

namespace CALRIBEX.TELRARA.Model.Statistics
{
    /// <summary>
    /// One chart period: where it starts, its label and its total.
    /// </summary>
    public class CalculatedStatistic
    {
        public DateTime Start { get; set; }
        public string Label { get; set; }
        public int Value { get; set; }
    }
}
