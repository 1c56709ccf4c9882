using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Boot
{
    public partial class HttpAPIRequest
    {
        /// <summary>
        /// Paging from the query string: "start" (first index) and "amount".
        /// </summary>
        public QuerySettings GetQuery()
        {
            var query = new QuerySettings();
            int value;
            if (int.TryParse(GetValue("start"), out value)) query.StartIndex = value;
            if (int.TryParse(GetValue("amount"), out value)) query.Amount = value;
            return query;
        }
    }
}
