using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using CALRIBEX.TELRARA.API.Rpc.Model;
using CALRIBEX.TELRARA.API.Serializer;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Security.Principal;
using CALRIBEX.MXMS.Socket;
using CALRIBEX.TELRARA.Adapter;
using ColorConverter = CALRIBEX.TELRARA.API.Serializer.ColorConverter;

namespace CALRIBEX.TELRARA.API.Socket
{
    /// <summary>
    /// One socket connection speaking JSON-RPC 2.0 in both directions. Incoming requests run
    /// methods of this channel or of a named socket API, and Call sends requests to the peer.
    /// </summary>
    public class Channel
    {
        private readonly Guid _id = Guid.NewGuid();
        private readonly Newtonsoft.Json.JsonSerializer _serializer;
        /// <summary>
        /// Socket APIs are resolved once per channel, keyed by lower-cased module name. A null
        /// lookup is cached too, so that name keeps answering MethodNotFound.
        /// </summary>
        private Dictionary<string, object> _apis = new Dictionary<string, object>();
        private ISocket _socket;
        /// <summary>
        /// Outgoing calls keyed by id. An incoming message carrying one of these ids counts as the
        /// peer's reply.
        /// </summary>
        private Dictionary<Guid, RpcRequest> _pendingCalls = new Dictionary<Guid, RpcRequest>();

        public Channel(ISocket socket, Device device)
        {
            Device = device;
            _serializer = new Newtonsoft.Json.JsonSerializer();
            _serializer.ContractResolver = new DefaultJsonContractResolver();
            // Bound ExpandoObject parameters get PascalCase members, the reverse of the casing
            // DefaultJsonContractResolver writes.
            _serializer.Converters.Add(new CamelCaseToPascalCaseExpandoObjectConverter());
            _serializer.Converters.Add(new Newtonsoft.Json.Converters.IsoDateTimeConverter());
            _serializer.Converters.Add(new ColorConverter());
            _socket = socket;
            _socket.OnMessage += Socket_OnMessage;
            _socket.OnClose += Socket_OnClose;
        }

        public Device Device { get; private set; }
        public Guid ID => _id;

        public void Call(string method, params object[] values)
        {
            using (var stream = new MemoryStream())
            {
                // A Guid id, because ProcessRpcRequest parses every incoming id as a Guid to match
                // replies.
                var guid = Guid.NewGuid();
                var req = new RpcRequest();
                req.Jsonrpc = JsonRpc.VERSION;
                req.Method = method;
                req.Params = new List<object>();
                req.Params.AddRange(values);
                req.ID = guid.ToString();
                // Registered before sending, so a fast reply already finds its entry.
                _pendingCalls.Add(guid, req);
                var writer = new StreamWriter(stream);
                _serializer.Serialize(writer, req);
                writer.Flush();
                _socket.Send(stream.ToArray());
            }
        }

        public void SetAccessToken(string authenticationToken)
        {
            Application.SecurityContext = PermissionContext.Create(Application.Current.Mapping.Security, new RawToken(authenticationToken));
        }

        public void BeginTransaction()
        {
            EntityStore.BeginTransaction();
        }

        /// <summary>
        /// Returns 200 once the flush succeeds. A failing flush throws, and the caller receives an
        /// error response instead.
        /// </summary>
        public int Flush()
        {
            EntityStore.Flush();
            return 200;
        }

        public void Rollback()
        {
            EntityStore.Rollback();
        }

        private void Send(ISocket socket, object instance)
        {
            using (var stream = new MemoryStream())
            {
                var writer = new StreamWriter(stream);
                _serializer.Serialize(writer, instance);
                writer.Flush();
                socket.Send(stream.ToArray());
            }
        }


        /// <summary>
        /// Messages without a "jsonrpc" member are ignored. A body that is not a JSON object throws
        /// here, before any response exists.
        /// </summary>
        private void Socket_OnMessage(ISocket sender, Stream stream)
        {
            var json = JObject.Load(new JsonTextReader(new StreamReader(stream)));

            if (json["jsonrpc"] != null)
            {
                // Null means the message was a reply to one of this channel's calls, and nothing
                // is sent back.
                var response = ProcessRpcRequest(json);

                if (response != null)
                {
                    // The result is serialized into memory before sending. If that fails, nothing
                    // has been sent, and an InternalError response with the same id goes out
                    // instead.
                    try
                    {
                        Send(sender, response);
                    }
                    catch(Exception ex)
                    {
                        var errorResponse = new ErrorResponse();
                        errorResponse.Jsonrpc = JsonRpc.VERSION;
                        errorResponse.ID = response.ID;
                        errorResponse.Error.Code = (int)ExceptionStatus.InternalError;
                        errorResponse.Error.Message = ex.Message;
                        Send(sender, errorResponse);
                    }
                }
            }
        }

        /// <summary>
        /// Maps an exception thrown inside an invoked method to a JSON-RPC status. Checks run in
        /// this order and match subclasses; anything else is InternalError.
        /// </summary>
        private ExceptionStatus GetRpcErrorStatus(Exception ex)
        {
            // Let's see if there is a more specific API error to rely to
            if (ex is ForeignKeyContraintException)
            {
                return ExceptionStatus.ObjectInUse;
            }
            if (ex is DataStoreOutdatedException)
            {
                return ExceptionStatus.StoreOutdated;
            }
            if(ex is ObjectNotFoundException)
            {
                return ExceptionStatus.ObjectNotFound;
            }
            if(ex is NotAuthorizedException)
            {
                return ExceptionStatus.NotAuthorized;
            }
            if(ex is NotAuthenticatedException)
            {
                return ExceptionStatus.NotAuthenticated;
            }
            if(ex is ConfigurationException)
            {
                return ExceptionStatus.NotConfigured;
            }
            return ExceptionStatus.InternalError;
        }

        /// <summary>
        /// Stops message handling and removes the channel from the socket manager.
        /// </summary>
        private void Socket_OnClose(ISocket socket)
        {
            socket.OnMessage -= Socket_OnMessage;
            Application.Current.SocketManager.UnRegister(this);
        }

        /// <summary>
        /// Returns null for replies to this channel's calls, a SuccessResponse for a dispatched
        /// method, or an ErrorResponse built from any RpcException.
        /// </summary>
        private RpcResponse ProcessRpcRequest(JObject request)
        {
            var id = request["id"];
            var jsonrpc = request["jsonrpc"];
            var guid = Guid.Empty;
            // This throw sits outside the try, so it is not turned into an error response.
            if (jsonrpc == null)
            {
                throw new APIException(StatusCode.INVALID_REQUEST, "Jsonrpc version not specified.");
            }
            try
            {
                // Errors raised before the id is parsed answer with the empty Guid as id. An id
                // that is not a Guid string makes Guid.Parse throw FormatException, which the
                // catch below does not handle.
                var strId = id?.Value<string>();
                if (id == null || string.IsNullOrEmpty(strId))
                {
                    throw new RpcException("Jsonrpc ID is not specified.", ExceptionStatus.InvalidRequest);
                }

                if (jsonrpc.Value<string>() != JsonRpc.VERSION)
                {
                    throw new RpcException("This server only supports jsonrpc 2.0", ExceptionStatus.InvalidRequest);
                }

                guid = Guid.Parse(strId);

                if (_pendingCalls.ContainsKey(guid))
                {
                    // No need, as no response is required
                    // Just remove from pending calls and move on.
                    _pendingCalls.Remove(guid);
                    return null;
                }

                var method = request["method"];
                // params must be a JSON array, with one entry for each parameter of the target
                // method.
                var parameters = (JArray)request["params"];

                if (method == null)
                {
                    throw new RpcException("No methodname was specified.", ExceptionStatus.InvalidRequest);
                }
                var strMethod = method.Value<string>();
                if (string.IsNullOrEmpty(strMethod))
                {
                    throw new RpcException("No methodname was specified.", ExceptionStatus.InvalidRequest);
                }
                // "name" targets this channel and "module.name" a socket API. A name with more
                // dots reports MethodNotFound. Example: "Store.Load" gives module "store" and
                // method "Load".
                var parts = strMethod.Split('.');
                object socketApi;
                string methodName;
                if (parts.Length == 1)
                {
                    socketApi = this;
                    methodName = parts[0];
                }
                else if (parts.Length == 2)
                {
                    // Name of the API/Module
                    var apiName = parts[0].ToLower();
                    // Without sign-in, only modules configured as anonymous may be called. Methods
                    // of the channel itself need no sign-in.
                    if (!Application.Current.User.IsSignedIn && !Application.Current.Mapping.API.SocketIsAnonymous(apiName))
                    {
                        throw new RpcException("Not authenticated, operation not allowed.", ExceptionStatus.NotAuthenticated);
                    }
                    if (!_apis.ContainsKey(apiName))
                    {
                        socketApi = Application.Current.Mapping.API.GetSocketApi(apiName);
                        _apis.Add(apiName, socketApi);
                    }
                    else
                    {
                        socketApi = _apis[apiName];
                    }

                    methodName = parts[1];
                }
                else
                {
                    throw new RpcException("The method was not found", ExceptionStatus.MethodNotFound);
                }

                if (socketApi == null)
                {
                    throw new RpcException("The method was not found", ExceptionStatus.MethodNotFound);
                }

                // Matched by name ignoring case. A name with several public overloads makes
                // GetMethod throw AmbiguousMatchException.
                var methodInfo = socketApi.GetType()
                    .GetMethod(methodName, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                if (methodInfo == null)
                {
                    throw new RpcException("The method was not found", ExceptionStatus.MethodNotFound);
                }

                var methodParams = methodInfo.GetParameters();

                // The length must be equal.
                if (methodParams.Length != parameters.Count)
                {
                    throw new RpcException("The supplied parameters do not match the method.",
                        ExceptionStatus.InvalidParameters);
                }

                List<object> values = new List<object>();

                for (int i = 0; i < methodParams.Length; i++)
                {
                    var methodParam = methodParams[i];
                    var parameter = parameters[i];
                    try
                    {
                        // Converted with the channel serializer, so the ExpandoObject, date and
                        // colour converters apply.
                        var val = parameter.ToObject(methodParam.ParameterType,_serializer);
                        values.Add(val);
                    }
                    catch (Exception ex)
                    {
                        throw new RpcException(ex.Message, ExceptionStatus.InvalidRequest);
                    }
                }
                var response = new SuccessResponse();
                response.Jsonrpc = JsonRpc.VERSION;
                // The id is echoed in Guid format, e.g. an upper-case request id comes back
                // lower-case.
                response.ID = guid.ToString();
                try
                {
                    response.Result = methodInfo.Invoke(socketApi, values.ToArray());
                }
                catch (TargetInvocationException tex)
                {
                    throw new RpcException(tex.InnerException.Message, GetRpcErrorStatus(tex.InnerException));
                }
                catch (Exception ex2)
                {
                    throw new RpcException(ex2.Message, ex2, ExceptionStatus.InternalError);
                }
                return response;
            }
            catch (RpcException ex)
            {
                var response = new ErrorResponse
                {
                    Jsonrpc = JsonRpc.VERSION,
                    ID = guid.ToString(),
                    Error =
                    {
                        Code = (int) ex.Status,
                        Message = ex.Message
                    }
                };
                return response;
            }
        }
    }
}
