using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Boot
{
    /// <summary>
    /// The IAPIRequest over an HTTP request; values are the query string parameters.
    /// </summary>
    public class HttpAPIRequest : IAPIRequest
    {
        private readonly HttpRequestBase _request;

        public HttpAPIRequest(IAPIContext context, HttpRequestBase request, string requestPath)
        {
            Context = context;
            _request = request;
            RequestPath = requestPath;
            APIMethod method;
            // HEAD is answered like GET; verbs without an APIMethod give None.
            string verb = request.HttpMethod == "HEAD" ? "GET" : request.HttpMethod;
            // Parsing ignores case, so "post" and "POST" map to the same APIMethod.
            Method = Enum.TryParse(verb, true, out method) ? method : APIMethod.None;
        }

        public APIMethod Method { get; private set; }

        public string RequestPath { get; private set; }

        public string RawRequestPath
        {
            get { return _request.RawUrl; }
        }

        public NameValueCollection Headers
        {
            get { return _request.Headers; }
        }

        public IAPIContext Context { get; private set; }

        public string RemoteHost
        {
            get { return _request.UserHostAddress; }
        }

        public string UserAgent
        {
            get { return _request.UserAgent; }
        }

        public Stream InputStream
        {
            get { return _request.InputStream; }
        }

        public string GetHeader(string name)
        {
            return _request.Headers[name];
        }

        public bool HasValue(string name)
        {
            // Names match regardless of case. ASP.NET files a bare parameter without '=' under a
            // null key, so it is not found by name.
            return _request.QueryString.AllKeys.Contains(name, StringComparer.OrdinalIgnoreCase);
        }

        public string GetValue(string name)
        {
            // Null when the name is absent; repeated names come back comma-joined, e.g. "a=1&a=2"
            // gives "1,2".
            return _request.QueryString[name];
        }

        /// <summary>
        /// Reads the body with the serializer of its Content-Type (the default serializer when the
        /// request names none).
        /// </summary>
        public object Read(Type type)
        {
            ISerializer serializer;
            // The header may carry parameters such as a charset; only the MimeType of
            // CommunicationFormat picks the serializer.
            string contentType = GetHeader("Content-Type");
            if (String.IsNullOrEmpty(contentType))
                serializer = API.Serializer.Serializer.GetDefaultSerializer();
            else
                serializer = API.Serializer.Serializer.GetSerializer(new CommunicationFormat(contentType).MimeType);

            // An unsupported type ends the request with INVALID_REQUEST before any of the body is
            // read.
            if (serializer == null)
                throw new APIException(StatusCode.INVALID_REQUEST, String.Format("Content type {0} is not supported.", contentType));

            return serializer.Read(Context, type, InputStream);
        }

        /// <summary>
        /// Paging from the query string: "start" (first index) and "amount".
        /// </summary>
        public QuerySettings GetQuery()
        {
            // Missing or non-integer values, e.g. "start=abc", leave the QuerySettings defaults;
            // negative numbers pass through unchanged.
            var query = new QuerySettings();
            int value;
            if (int.TryParse(GetValue("start"), out value)) query.StartIndex = value;
            if (int.TryParse(GetValue("amount"), out value)) query.Amount = value;
            return query;
        }
    }
}
