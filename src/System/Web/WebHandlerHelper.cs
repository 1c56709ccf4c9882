#region Using Directives

using System;
using System.Configuration;
using System.Web;
using System.Xml;
using System.IO;
using System.Web.Configuration;

using CALRIBEX.TELRARA;
using Path = System.IO.Path;

#endregion

namespace System.Web
{
    public static class WebHandlerHelper
    {
        /// <summary>
        /// Finds the handler registration for T in the system.webServer section and returns its
        /// path up to the last slash, wrapped in slashes; returns null if there is none.
        /// </summary>
        internal static string ProbeListenPath<T>() where T:IHttpHandler
        {
            String result = null;

            System.Configuration.Configuration cfg = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
            ConfigurationSection section = cfg.GetSection("system.webServer");

            if (section != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(section.SectionInformation.GetRawXml());

                foreach (XmlNode node in doc.DocumentElement.SelectNodes("handlers/add"))
                {
                    XmlAttribute type = node.Attributes["type"];

                    if (type != null)
                    {
                        Type t = Type.GetType(type.Value, false);

                        if (t == typeof(T))
                        {
                            XmlAttribute listenPath = node.Attributes["path"];

                            if (listenPath != null)
                            {
                                int slash = listenPath.Value.LastIndexOf("/");
                                result = slash < 0 ? "/" : String.Format("/{0}/", listenPath.Value.Substring(0, slash));

                                break;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Ends the response with 304 when the resource is not newer than If-Modified-Since,
        /// allowing up to a second of difference, because the header only carries whole seconds.
        /// </summary>
        public static bool CheckModifiedSinceAndStopIfNotModified(this HttpContext context, DateTime? modifiedDate)
        {
             if (!modifiedDate.HasValue)
             {
                 return false;
             }

            if (!String.IsNullOrEmpty(context.Request.Headers["If-Modified-Since"]))
            {
                DateTime modified = DateTime.UtcNow;

                if (DateTime.TryParse(context.Request.Headers["If-Modified-Since"], out modified))
                {
                    modified = modified.ToUniversalTime();
                    TimeSpan diff = modifiedDate.Value.ToUniversalTime() - modified;

                    // A negative difference, meaning the client copy is newer, also counts as not
                    // modified.
                    if (diff.TotalMilliseconds < 1000)
                    {
                        context.Response.StatusCode = 304;
                        // Response.End aborts the rest of the request by throwing a
                        // ThreadAbortException.
                        context.Response.End();

                        return true;
                    }
                }
            }

            return false;
        }   

        
        /// <summary>
        /// Always ends with a slash: "/" for the root application, otherwise "/app/".
        /// </summary>
        public static String GetListenPath(this HttpContext context)
        {
            if (context.Request.ApplicationPath == "/")
            {
                return context.Request.ApplicationPath;
            }

            return String.Format("{0}/", HttpContext.Current.Request.ApplicationPath);
        }

        /// <summary>
        /// Strips the application path and the framework listen path from the request path and
        /// URL-decodes what remains; a request outside the listen path gives an empty string.
        /// </summary>
        public static String GetRelativePath(this HttpContext context, String relativePath)
        {
            String listenPath = CALRIBEX.TELRARA.Application.GetPath(relativePath);

            int index = context.GetListenPath().Length;
            if (context.Request.Url.AbsolutePath.Length < index)
            {
                return String.Empty;
            }

            String path = context.Request.Url.AbsolutePath.Substring(index);

            // A leading slash is put back because listenPath is compared as a rooted path.
            if (!path.StartsWith("/"))
            {
                path = "/" + path;
            }

            if (path.StartsWith(listenPath, StringComparison.InvariantCultureIgnoreCase))
            {
                return HttpUtility.UrlDecode(path.Substring(listenPath.Length));
            }

            return String.Empty;
        }

        public static bool IsTELRARARequest(this HttpContext context)
        {
            String listenPath = CALRIBEX.TELRARA.Application.GetPath("");

            return context.Request.Url.AbsolutePath.StartsWith(listenPath, StringComparison.InvariantCultureIgnoreCase);
        }

       

        public static String GetRelativePath(this HttpContext context)
        {
            int index = context.GetListenPath().Length;
            if (context.Request.Url.AbsolutePath.Length < index)
            {
                return String.Empty;
            }

            String path = context.Request.Url.AbsolutePath.Substring(index);

            if (String.IsNullOrEmpty(Application.ListenPath))
            {
                return path;
            }    

            if (path.StartsWith(Application.ListenPath, StringComparison.InvariantCultureIgnoreCase))
            {
                return path.Substring(Application.ListenPath.Length);
            }

            return String.Empty;
        }

        /// <summary>
        /// Only an exact match with the header time counts as unmodified, unlike the one-second
        /// allowance in CheckModifiedSinceAndStopIfNotModified.
        /// </summary>
        public static bool IsModified(this HttpContext context, DateTime? lastModified)
        {
            if (!String.IsNullOrEmpty(context.Request.Headers["If-Modified-Since"]))
            {
                DateTime modified = DateTime.UtcNow;

                if (DateTime.TryParse(context.Request.Headers["If-Modified-Since"], out modified))
                {
                    modified = modified.ToUniversalTime();

                    if (lastModified.HasValue)
                    {
                        DateTime lastUpdated = lastModified.Value.ToUniversalTime();
                        if (modified == lastUpdated)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        public static bool IsModifiedAndSetStatus(this HttpContext context, DateTime? modifiedDate)
        {
            if (!context.IsModified(modifiedDate))
            {
                context.Response.StatusCode = 304;
                context.Response.End();

                return false;
            }

            return true;
        }

        public static FileInfo GetFilePath(this HttpContext context)
        {
            String relative = context.GetRelativePath();

            String root = Path.GetFullPath(context.Server.MapPath("~/"));

            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }

            // The full path is normalised before the root check so that ".." segments cannot reach
            // outside the site root; paths that escape give a 404.
            String fullPath = Path.GetFullPath(Path.Combine(root, relative));

            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                throw new HttpException(404, "Not Found");
            }

            return new FileInfo(fullPath);
        }

        public static String GetExtension(this HttpContext context)
        {
            String extension = Path.GetExtension(context.Request.Url.AbsolutePath);

            if (String.IsNullOrEmpty(extension))
            {
                return null;
            }

            return extension.Substring(1);
        }

        /// <summary>
        /// Case-insensitive mapping from the URL extension; unlisted extensions return
        /// "application/unknown".
        /// </summary>
        public static String GetContentType(this HttpContext context)
        {
            switch (Path.GetExtension(context.Request.Url.AbsolutePath).ToLower())
            {
                case ".css":
                    return "text/css";

                case ".jpg":
                    return "image/jpeg";

                case ".gif":
                    return "image/gif";

                case ".png":
                    return "image/png";

                case ".htm":
                    return "text/html";
              
                case ".html":
                    return "text/html";
               
                case ".json":
                    return "application/json";
               
                case ".js":
                    return "text/javascript";

                case ".woff":
                    return "application/font-woff";
               
                default:
                    return "application/unknown";
            }
        }
    }
}
