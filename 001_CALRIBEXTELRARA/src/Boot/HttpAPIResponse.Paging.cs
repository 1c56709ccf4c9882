using System;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Boot
{
    public partial class HttpAPIResponse
    {
        /// <summary>
        /// Content-Range in the unit the collection endpoints accept ("entities first-last/total").
        /// </summary>
        public void SetPagingInformation(QuerySettings query, int total)
        {
            int last = query.Amount > 0 ? Math.Min(query.StartIndex + query.Amount, total) - 1 : total - 1;
            Headers["Content-Range"] = String.Format("entities {0}-{1}/{2}", query.StartIndex, last, total);
        }
    }
}
