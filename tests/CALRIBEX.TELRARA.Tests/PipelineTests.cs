using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.API.Handler;
using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.Boot;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Module.Endpoint;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// Application and the serializer registry are process-wide, so these tests run alone.
    /// </summary>
    [CollectionDefinition("Application", DisableParallelization = true)]
    public class ApplicationCollection
    {
    }

    /// <summary>
    /// Starts the application once for the tests of the "Application" collection.
    /// </summary>
    public static class TestApplication
    {
        /// <summary>
        /// Runs once per process. Every test of the collection reaches it through EnsureStarted.
        /// </summary>
        static TestApplication()
        {
            var configuration = Configuration = new ApplicationConfiguration { ListenPath = "api/" };
            configuration.API.Serializers.Add(new NameTypeConfiguration { Name = "application/json", Type = typeof(API.Serializer.JsonSerializer) });
            // When no accepted type is served, the response is JSON (see the "image/png" case).
            configuration.API.Serializers.Add(new NameTypeConfiguration { Name = "text/plain", Type = typeof(TextSerializer) });
            configuration.API.Endpoints.Add(new EndpointConfiguration { Path = "rpc/", TypeName = typeof(TestRpc).AssemblyQualifiedName });
            configuration.API.Endpoints.Add(new EndpointConfiguration { Path = "doc/", TypeName = typeof(TestDocument).AssemblyQualifiedName });
            configuration.EntityStore.Adapter.TypeName = typeof(Adapter.Hibernate.NHibernateStorageAdapter).AssemblyQualifiedName;
            configuration.MappingStore = new MappingStoreConfiguration { Adapter = new MappingStoreAdapterConfiguration { ValueRetrieverType = typeof(Mapping.MappingStoreValueRetriever) } };
            // The serializer registry is built from the configuration at its first use, which may
            // have been the site's application of another collection.
            typeof(API.Serializer.Serializer).GetField("_writers", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            TELRARAHandler.Start(configuration);
        }

        public static readonly ApplicationConfiguration Configuration;

        /// <summary>
        /// Empty on purpose: calling it is enough to run the static constructor, once.
        /// </summary>
        public static void EnsureStarted()
        {
        }
    }

    [Collection("Application")]
    public class PipelineTests
    {
        public PipelineTests()
        {
            TestApplication.EnsureStarted();
        }

        [Fact]
        public void PostToAnRpcMethodBindsTheJsonBodyAndWritesTheResult()
        {
            var http = Send("POST", "/api/rpc/echo", body: "{\"text\":\"hi\"}", headers: new NameValueCollection { { "Content-Type", "application/json; charset=utf-8" } });

            Assert.Equal(200, http.Response.StatusCode);
            Assert.Equal("application/json", http.Response.ContentType);
            Assert.Equal("{\"text\":\"hi!\"}", http.Body);
        }

        [Theory]
        [InlineData("text/plain;q=0.5, application/json", "application/json")]
        [InlineData("image/png, text/*", "text/plain")]
        [InlineData("image/png", "application/json")]
        public void TheResponseHasTheMostPreferredFormatThatIsServed(string accept, string contentType)
        {
            var http = Send("GET", "/api/rpc/greeting", headers: new NameValueCollection { { "Accept", accept } });

            Assert.Equal(contentType, http.Response.ContentType);
        }

        [Theory]
        [InlineData("/api/nowhere", 404, "pathNotFound")]
        [InlineData("/api/rpc/missing", 404, "pathNotFound")]
        [InlineData("/api/rpc/eeting", 404, "pathNotFound")]
        [InlineData("/api/rpc/unfinished", 501, "notImplemented")]
        [InlineData("/api/rpc/invalid", 422, "invalidState")]
        [InlineData("/api/rpc/broken", 500, "serverError")]
        public void ErrorsBecomeTheirHttpStatusWithTheStatusAsBody(string path, int status, string statusCode)
        {
            var http = Send("GET", path);

            Assert.Equal(status, http.Response.StatusCode);
            Assert.Contains("\"statusCode\":\"" + statusCode + "\"", http.Body);
        }

        [Fact]
        public void AnUnsupportedMethodGets405WithTheAllowedMethods()
        {
            // DELETE is outside GetMaxSupportedMethods, so the request gets 405. Allow lists the
            // maximum (GET,POST), not only GET.
            var http = Send("DELETE", "/api/doc/x");

            Assert.Equal(405, http.Response.StatusCode);
            Assert.Equal("GET,POST", http.Response.Headers["Allow"]);
        }

        [Fact]
        public void OptionsGoesToTheMetaRequest()
        {
            var http = Send("OPTIONS", "/api/doc/x");

            Assert.Equal(200, http.Response.StatusCode);
            Assert.Equal("\"meta\"", http.Body);
        }

        [Theory]
        [InlineData("Fri, 01 Jan 2021 10:00:00 GMT", 304, "")]
        [InlineData("Fri, 01 Jan 2021 09:59:58 GMT", 200, "\"document\"")]
        public void IfModifiedSinceIsAnsweredWith304WhenTheContentIsNotNewer(string since, int status, string body)
        {
            var http = Send("GET", "/api/doc/x", headers: new NameValueCollection { { "If-Modified-Since", since } });

            Assert.Equal(status, http.Response.StatusCode);
            Assert.Equal(body, http.Body);
            Assert.Equal("Fri, 01 Jan 2021 10:00:00 GMT", http.Response.Headers["Last-Modified"]);
        }

        public static FakeHttpContext Send(string method, string path, string body = "", NameValueCollection headers = null)
        {
            // Headers default to an empty collection so the pipeline never sees null.
            var http = new FakeHttpContext(method, path, body, headers ?? new NameValueCollection());
            // The per-request slots (Application.SecurityContext) live in HttpContext.Current.Items.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1" + path, ""), new HttpResponse(TextWriter.Null));
            try { TELRARAHandler.Process(http); }
            finally { HttpContext.Current = null; }
            return http;
        }
    }

    public class Greeting
    {
        public string Text { get; set; }
    }

    public class TestRpc : RpcApiHandler
    {
        /// <summary>
        /// The method's verb prefix and name make the route: get_greeting answers GET
        /// /api/rpc/greeting.
        /// </summary>
        public Greeting get_greeting()
        {
            return new Greeting { Text = "hello" };
        }

        /// <summary>
        /// The JSON body is bound to the parameter, and the result gets "!" appended.
        /// </summary>
        public Greeting post_echo(Greeting greeting)
        {
            return new Greeting { Text = greeting.Text + "!" };
        }

        public void get_unfinished()
        {
            throw new NotImplementedException();
        }

        public void get_invalid()
        {
            var result = new ValidationContext();
            result.Add("Text", "required");
            throw new ValidationErrorsException(result);
        }

        public void get_broken()
        {
            throw new InvalidOperationException();
        }
    }

    public class TestDocument : APIHandler
    {
        protected override void ProcessRequestInternal(IAPIContext context)
        {
            context.Response.WriteObject("document");
        }

        public override APIMethod GetSupportedMethods(IAPIContext context)
        {
            // Only GET is handled. POST appears only in the maximum, which feeds the Allow header.
            return APIMethod.Get;
        }

        public override APIMethod GetMaxSupportedMethods(IAPIContext context)
        {
            return APIMethod.Get | APIMethod.Post;
        }

        public override DateTime? GetContentLastModified(IAPIContext context)
        {
            // The UTC kind keeps Last-Modified at 10:00 GMT whatever the machine's time zone.
            return new DateTime(2021, 1, 1, 10, 0, 0, DateTimeKind.Utc);
        }

        public override void ProcessMetaRequest(IAPIContext context)
        {
            context.Response.WriteObject("meta");
        }
    }

    /// <summary>
    /// Writes the object's text; stands for a second registered format.
    /// </summary>
    public class TextSerializer : ISerializer
    {
        /// <summary>
        /// Writes ToString as UTF-8. Read and ReadDynamic throw, so this format is only ever
        /// written.
        /// </summary>
        public void Write(IAPIContext context, object instance, Stream stream, bool applySecurity)
        {
            var bytes = Encoding.UTF8.GetBytes(instance.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        public object Read(IAPIContext context, Type type, Stream stream)
        {
            throw new NotSupportedException();
        }

        public object ReadDynamic(IAPIContext context, Stream stream)
        {
            throw new NotSupportedException();
        }
    }

    public class FakeHttpContext : HttpContextBase
    {
        private readonly FakeRequest _request;
        private readonly FakeResponse _response = new FakeResponse();

        public FakeHttpContext(string method, string path, string body, NameValueCollection headers)
        {
            _request = new FakeRequest(method, path, body, headers);
        }

        public override HttpRequestBase Request => _request;
        public override HttpResponseBase Response => _response;

        /// <summary>
        /// Decodes everything written to the response as UTF-8.
        /// </summary>
        public string Body => Encoding.UTF8.GetString(_response.Body.ToArray());
    }

    public class FakeRequest : HttpRequestBase
    {
        private readonly string _method;
        private readonly string _path;
        private readonly Stream _body;
        private readonly NameValueCollection _headers;
        private readonly NameValueCollection _query;

        public FakeRequest(string method, string path, string body, NameValueCollection headers)
        {
            _method = method;
            // The path stops at '?'. The rest, if any, is parsed as the query string, which is
            // otherwise empty.
            _path = path.Split('?')[0];
            _query = HttpUtility.ParseQueryString(path.Contains("?") ? path.Substring(path.IndexOf('?') + 1) : "");
            _body = new MemoryStream(Encoding.UTF8.GetBytes(body));
            _headers = headers;
        }

        public override string HttpMethod => _method;
        public override string Path => _path;
        /// <summary>
        /// RawUrl is the path without its query string.
        /// </summary>
        public override string RawUrl => _path;
        public override string ApplicationPath => "/";
        public override NameValueCollection Headers => _headers;
        public override NameValueCollection QueryString => _query;
        public override Stream InputStream => _body;
        public override string[] UserLanguages => null;
    }

    public class FakeResponse : HttpResponseBase
    {
        public readonly MemoryStream Body = new MemoryStream();
        private readonly NameValueCollection _headers = new NameValueCollection();

        public override int StatusCode { get; set; }
        public override string ContentType { get; set; }
        public override NameValueCollection Headers => _headers;
        public override Stream OutputStream => Body;
        public override bool IsRequestBeingRedirected => false;
        public override string RedirectLocation { get; set; }

        /// <summary>
        /// Appended headers land in Headers, where the tests read Allow and Last-Modified.
        /// </summary>
        public override void AppendHeader(string name, string value)
        {
            _headers.Add(name, value);
        }
    }
}
