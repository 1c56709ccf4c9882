namespace CALRIBEX.TELRARA.Model.Statistics.Charting
{
    public class ChartItem
    {
        public string Label
        {
            get;
            set;
        }
        public decimal Value
        {
            get;
            set;
        }

    }

}
