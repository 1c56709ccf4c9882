using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.API.Response {
    public partial interface IAPIResponse {
        void SetPagingInformation(QuerySettings query, int total);
    }
}
