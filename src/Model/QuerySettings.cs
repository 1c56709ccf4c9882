namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Paging of a query: skip StartIndex items, then take Amount (0 = all).
    /// </summary>
    public class QuerySettings
    {
        public int StartIndex { get; set; }

        public int Amount { get; set; }

        /// <summary>
        /// The newer handlers' name for Amount.
        /// </summary>
        public int Take
        {
            get { return Amount; }
            set { Amount = value; }
        }
    }
}
