using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.API.RPC;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.API.Handler
{
    /// <summary>
    /// Dispatches each request to a public method named "{verb}_{path}", matched
    /// case-insensitively, e.g. GET on "users" calls get_users.
    /// </summary>
    public abstract class RpcApiHandler : Module.Endpoint.IEndpoint
    {
        public void ProcessRequest(IAPIContext context)
        {
            // The verb and path are joined and lower-cased; DeclaredOnly limits the search to
            // methods declared on the concrete handler.
            string method = string.Format("{0}_{1}", context.Request.Method, context.Request.RequestPath).ToLower();
            MethodInfo activeMethod =
                GetType()
                    .GetMethod(
                        method,
                        BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.IgnoreCase);

            if (activeMethod == null)
            {
                // If some public method ends with "_" and the path, the path exists under another
                // verb, so 405 is returned instead of 404.
                int methodCount =
                    GetType()
                        .GetMethods(BindingFlags.Public | BindingFlags.Instance)
                        .Where(i => i.Name.EndsWith("_" + context.Request.RequestPath, StringComparison.InvariantCultureIgnoreCase))
                        .Count();

                if (methodCount > 0)
                    throw new APIException(context, API.StatusCode.METHOD_NOT_ALLOWED);
                else
                    throw new APIException(context, API.StatusCode.PATH_NOT_FOUND);
            }

            try
            {
                List<object> paramList = new List<object>();
                ParameterInfo[] paramInfo = activeMethod.GetParameters();

                // Allowed signatures: no parameters, (IAPIContext), (IAPIContext, T) or (T); any
                // other shape throws "Invalid API".
                if (paramInfo.Length > 0)
                {
                    if (paramInfo[0].ParameterType == typeof(IAPIContext))
                    {
                        if (paramInfo.Length > 2)
                            throw new Exception("Invalid API");

                        paramList.Add(context);

                        if (paramInfo.Length > 1)
                        {
                            ParameterInfo info = paramInfo[1];
                            // The body is deserialized into the declared type of the second
                            // parameter.
                            dynamic item = context.Request.Read(info.ParameterType);
                            paramList.Add(item);
                        }
                    }
                    else if (paramInfo.Length > 0)
                    {
                        if (paramInfo.Length  > 1)
                            throw new Exception("Invalid API");

                        ParameterInfo info = paramInfo[0];
                        dynamic item = context.Request.Read(info.ParameterType);
                        paramList.Add(item);

                    }

                    
                }

                object retVal = activeMethod.Invoke(this, paramList.ToArray());
                // A null return writes no body.
                if (retVal != null)
                    context.Response.WriteObject(retVal);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the handler's own exception so error handling sees it instead of the
                // reflection wrapper.
                throw ex.InnerException;
            }
        }

        public RawToken GetAuthenticationToken(IAPIContext context)
        {

            string authHeaderValue = context.Request.GetHeader("Authorization");
            if (!string.IsNullOrEmpty(authHeaderValue))
                return new RawToken(authHeaderValue);

            return null;
        }

        public IErrorHander GetErrorHandler(IAPIContext context)
        {
            return new ErrorHandler();
        }
    }
}
