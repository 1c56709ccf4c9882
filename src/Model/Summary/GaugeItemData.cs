using CALRIBEX.TELRARA.Model.Statistics;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Summary
{
    /// <summary>
    /// Plain carrier for a gauge with a current and a maximum value.
    /// </summary>
    public class GaugeItemData
    {
        public string Title { get; set; }

        public float Value { get; set; }

        public float MaxValue { get; set; }
    }
}
