using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.API.Request {
    public partial interface IAPIRequest {
        QuerySettings GetQuery();
    }
}
