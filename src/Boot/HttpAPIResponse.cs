using System;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.API.Response;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Boot
{
    /// <summary>
    /// The IAPIResponse over an HTTP response. Headers and body are kept until Send, so a status
    /// set after the body was written (an error handler's) still reaches the client.
    /// </summary>
    public class HttpAPIResponse : IAPIResponse
    {
        private readonly HttpResponseBase _response;
        private readonly NameValueCollection _headers = new NameValueCollection();
        private MemoryStream _body = new MemoryStream();

        public HttpAPIResponse(IAPIContext context, HttpResponseBase response)
        {
            Context = context;
            _response = response;
        }

        public NameValueCollection Headers
        {
            get { return _headers; }
        }

        public string ContentType { get; set; }

        public APIStatus Status { get; set; }

        public IAPIContext Context { get; private set; }

        public Stream OutputStream
        {
            get { return _body; }
        }

        /// <summary>
        /// Writes with the first serializer the Accept header allows; when it allows none of them,
        /// with the default serializer.
        /// </summary>
        public void WriteObject(object instance, bool applySecurity)
        {
            var format = API.Serializer.Serializer.GetSupportedContentType(CommunicationFormat.Parse(Context.Request.GetHeader("Accept")));
            string contentType = format != null ? format.MimeType : API.Serializer.Serializer.GetDefaultSerializerContentType();
            ContentType = contentType;
            API.Serializer.Serializer.GetSerializer(contentType).Write(Context, instance, _body, applySecurity);
        }

        /// <summary>
        /// Drops what was written so far (before an error is written instead).
        /// </summary>
        public void Clear()
        {
            _body = new MemoryStream();
            ContentType = null;
        }

        /// <summary>
        /// Sends status, headers and body to the client.
        /// </summary>
        public void Send(int httpStatus)
        {
            _response.StatusCode = httpStatus;
            foreach (string name in _headers.AllKeys)
                _response.AppendHeader(name, _headers[name]);
            if (ContentType != null)
                _response.ContentType = ContentType;
            if (_body.Length > 0)
                _body.WriteTo(_response.OutputStream);
        }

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
