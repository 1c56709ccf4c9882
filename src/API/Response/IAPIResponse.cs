/*
 * Describes the outgoing side of an API call: headers, content type, status and body stream, plus
 * writing an object and paging details from a query and total.
 */
using System.Collections.Specialized;
using System.IO;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.API.Response {
    public interface IAPIResponse {
        NameValueCollection Headers { get; }

        string ContentType { get; set; }

        APIStatus Status { get; set; }

        IAPIContext Context { get; }

        Stream OutputStream { get; }

        void WriteObject(object instance, bool applySecurity);

        void SetPagingInformation(QuerySettings query, int total);
    }
}
