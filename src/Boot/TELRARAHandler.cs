using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Module.Endpoint;
using log4net;
using log4net.Config;

namespace CALRIBEX.TELRARA.Boot
{
    /// <summary>
    /// The start: the IHttpHandler that web.config registers for every path. The first request
    /// starts the application from the site's files; every request under the listen path goes to
    /// the first endpoint whose listen path matches.
    /// </summary>
    public partial class TELRARAHandler : IHttpHandler
    {
        /// <summary>
        /// The application configuration and the log4net configuration, in the site's directory.
        /// </summary>
        public const string ConfigurationFileName = "telrara.config";
        public const string LogConfigurationFileName = "log4net.config";

        private static readonly object _syncLock = new object();
        private static List<IEndpointListener> _listeners;

        private static readonly Dictionary<StatusCode, int> HttpStatus = new Dictionary<StatusCode, int>
        {
            { StatusCode.OK, 200 },
            { StatusCode.NO_CONTENT, 204 },
            { StatusCode.RESET_CONTENT, 205 },
            { StatusCode.INVALID_REQUEST, 400 },
            { StatusCode.NOT_AUTHENTICATED, 401 },
            { StatusCode.NOT_AUTHORIZED, 403 },
            { StatusCode.PATH_NOT_FOUND, 404 },
            { StatusCode.METHOD_NOT_ALLOWED, 405 },
            { StatusCode.INVALID_STATE, 422 },
            { StatusCode.SERVER_ERROR, 500 },
            { StatusCode.NOT_IMPLEMENTED, 501 }
        };

        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            if (_listeners == null)
            {
                lock (_syncLock)
                {
                    if (_listeners == null)
                        Start(HttpRuntime.AppDomainAppPath);
                }
            }

            Process(new HttpContextWrapper(context));
        }

        /// <summary>
        /// Starts logging (log4net through Log4NetAdapter) and the application from the files in
        /// siteDirectory.
        /// </summary>
        public static void Start(string siteDirectory)
        {
            XmlConfigurator.Configure(LogManager.GetRepository(typeof(TELRARAHandler).Assembly),
                new FileInfo(System.IO.Path.Combine(siteDirectory, LogConfigurationFileName)));
            Logging.Adapter = new Log4NetAdapter();

            Start(ApplicationConfiguration.Load(System.IO.Path.Combine(siteDirectory, ConfigurationFileName)));
        }

        /// <summary>
        /// Initializes Application, sets up the endpoints the configuration names (first: the
        /// access policies that the modules register look up the entity store formats they allow),
        /// builds the mapping and runs the initializers.
        /// </summary>
        public static void Start(ApplicationConfiguration configuration)
        {
            Application.Initialize(configuration, configuration.ListenPath);
            var listeners = configuration.API.Endpoints.Select(CreateListener).ToList();

            BuildMapping();
            ImplementStore();

            foreach (NameTypeConfiguration initializer in configuration.Initializers)
                ((IApplicationInitializer)Activator.CreateInstance(initializer.Type)).Initialize();

            _listeners = listeners;
            if (configuration.Services.Count > 0) AddServiceRoutes(configuration);
            StartSocketServer(configuration);
            StartProcesses();

            typeof(TELRARAHandler).TraceInformation("Application {0} started on /{1} with {2} endpoint(s).",
                configuration.ApplicationName, configuration.ListenPath, _listeners.Count);
        }

        /// <summary>
        /// An endpoint without a securer is served without access checks; a page handler is made
        /// with the endpoint's page; an entity store format handler is registered as the format
        /// named by the endpoint's path (without its slashes) and served through
        /// EntityStoreFormatEndpoint.
        /// </summary>
        private static IEndpointListener CreateListener(EndpointConfiguration endpoint)
        {
            IEndpointSecurer securer = null;
            if (!String.IsNullOrEmpty(endpoint.Securer))
            {
                securer = GetSecurer(endpoint.Securer);
                if (securer == null)
                    throw new ConfigurationErrorException(String.Format("unknown securer {0} for endpoint {1}.", endpoint.Securer, endpoint.Path));
            }

            object handler = endpoint.Page != null ? Activator.CreateInstance(endpoint.Type, endpoint.Page) : Activator.CreateInstance(endpoint.Type);
            if (handler is API.Handler.IEntityStoreFormatHandler)
            {
                var format = new EntityStoreFormat(endpoint.Path.Trim('/'), (API.Handler.IEntityStoreFormatHandler)handler);
                Application.Current.Mapping.API.RegisterEntityStoreFormat(format);
                handler = new EntityStoreFormatEndpoint(format);
            }
            return new EndpointListener((IEndpoint)handler, securer, false).AddPath(endpoint.Path);
        }

        /// <summary>
        /// The shared securer of that name on EndpointSecurer; null when there is none.
        /// </summary>
        private static IEndpointSecurer GetSecurer(string name)
        {
            var field = typeof(EndpointSecurer).GetField(name);
            return field == null ? null : (IEndpointSecurer)field.GetValue(null);
        }

        /// <summary>
        /// Handles one request: finds the endpoint, secures it, checks the method and
        /// If-Modified-Since, lets the endpoint answer (or its error handler on an exception), then
        /// sends the status as the HTTP status with the body.
        /// </summary>
        public static void Process(HttpContextBase httpContext)
        {
            string relativePath = GetRelativePath(httpContext.Request);
            var match = relativePath == null ? null : _listeners
                .Select(i => new { Listener = i, Path = i.GetPath(relativePath) })
                .FirstOrDefault(i => i.Path != null);

            var context = new HttpAPIContext(httpContext, match != null ? match.Path.RelativePath : relativePath,
                                             match != null ? match.Listener.Handler : null);
            var response = context.HttpResponse;
            try
            {
                if (match == null)
                    throw new APIException(context, StatusCode.PATH_NOT_FOUND);

                SetSecurityContext(context, match.Listener.Handler);
                if (match.Listener.Securer != null)
                {
                    match.Listener.Securer.ApplyAccessPolicy(context);
                    // A securer that redirected has answered the request (Mono's Redirect(url, false)
                    // leaves IsRequestBeingRedirected false; the location stays set).
                    if (httpContext.Response.RedirectLocation != null)
                        return;
                }
                SetRequestPointer(context, match.Listener.Handler);

                if (!Process(context, match.Listener.Handler))
                {
                    response.Send(304);
                    return;
                }
            }
            catch (Exception ex)
            {
                EndUnitOfWork(false);
                ExceptionHandler.Handle(typeof(TELRARAHandler), ex);
                response.Clear();
                (context.Handler != null ? context.Handler.GetErrorHandler(context) : ErrorHandler.Default).ProcessError(context, ex);
            }

            response.Send(response.Status != null ? HttpStatus[response.Status.StatusCode] : 200);
        }

        /// <summary>
        /// Returns false when the content is not modified since the client's copy.
        /// </summary>
        private static bool Process(HttpAPIContext context, IEndpoint handler)
        {
            var endpoint = handler as IHTTPEndpoint;
            if (endpoint != null)
            {
                APIMethod method = context.Request.Method;
                if (method == APIMethod.Options)
                {
                    endpoint.ProcessMetaRequest(context);
                    return true;
                }

                if ((endpoint.GetSupportedMethods(context) & method) == APIMethod.None)
                {
                    context.Response.Headers["Allow"] = endpoint.GetMaxSupportedMethods(context).GetHttpMethods();
                    throw new APIException(context, StatusCode.METHOD_NOT_ALLOWED);
                }

                if (method == APIMethod.Get && !IsModified(context, endpoint.GetContentLastModified(context)))
                    return false;
            }

            handler.ProcessRequest(context);
            EndUnitOfWork(true);
            return true;
        }

        /// <summary>
        /// Sets Last-Modified; the content counts as not modified when it is not newer than
        /// If-Modified-Since, allowing a second because the header carries whole seconds.
        /// </summary>
        private static bool IsModified(IAPIContext context, DateTime? lastModified)
        {
            if (!lastModified.HasValue)
                return true;

            DateTime modified = lastModified.Value.ToUniversalTime();
            context.Response.Headers["Last-Modified"] = modified.ToString("R", CultureInfo.InvariantCulture);

            DateTime since;
            if (!DateTime.TryParse(context.Request.GetHeader("If-Modified-Since"), CultureInfo.InvariantCulture,
                                   DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out since))
                return true;

            return (modified - since).TotalMilliseconds >= 1000;
        }

        /// <summary>
        /// The request path below the application's listen path; null for a request outside it.
        /// </summary>
        private static string GetRelativePath(HttpRequestBase request)
        {
            string applicationPath = request.ApplicationPath ?? "/";
            if (!applicationPath.EndsWith("/")) applicationPath += "/";

            string path = request.Path;
            if (!path.StartsWith(applicationPath, StringComparison.OrdinalIgnoreCase))
                return null;
            path = path.Substring(applicationPath.Length);

            if (!path.StartsWith(Application.ListenPath, StringComparison.OrdinalIgnoreCase))
                return null;
            return path.Substring(Application.ListenPath.Length);
        }
    }
}
