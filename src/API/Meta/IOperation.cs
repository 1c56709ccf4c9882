/*
 * Declares the contract for describing one API operation: responses keyed by HTTP status code
 * (optionally with a plain or array return type), body, header, path and query parameters with a
 * required flag, tags, a description, and authorization scopes.
 */
using System;
using System.Net;

namespace CALRIBEX.TELRARA.API.Meta
{
    /// <summary>
    /// Builder for one described API operation: responses, parameters, tags and required
    /// authorization.
    /// </summary>
    public interface IOperation
    {
        /// <summary>
        /// Each response-adding overload returns an IOperationResponse for the entry it adds.
        /// </summary>
        IOperationResponse AddResponse(HttpStatusCode code, string description);
        IOperationResponse AddResponse(HttpStatusCode code, string description, Type returnType);

        IOperationResponse AddArrayResponse(HttpStatusCode code, string description, Type returnType);

        void AddTag(string name);
        void SetDescription(string description);

        void AddBodyParameter(string name, Type type, string description, bool required);
        void AddBodyParameter(string name, Type type, string methodName, string description, bool required);

        void AddHeaderParameter(string name, Type type, string description, bool required);
        void AddPathParameter(string name, Type type, string description, bool required);
        void AddQueryParameter(string name, Type type, string description, bool required);

        void AddAuthorization(string scope, string description);

    }
}
