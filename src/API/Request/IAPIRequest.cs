/*
 * Describes an incoming API call: its method, paths, headers, client details and body stream, plus
 * reading the body as a type and getting query settings.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.API.Request {
    /// <summary>
    /// Each method is its own bit, so methods combine into sets: Get | Post gives 0b0000_0011, and
    /// None is the empty set.
    /// </summary>
    [Flags]
    public enum APIMethod {
        None   = 0b0000_0000,
        Get    = 0b0000_0001,
        Post   = 0b0000_0010,
        Patch  = 0b0000_0100,
        Put    = 0b0000_1000,
        Delete = 0b0001_0000,
        Options = 0b0010_0000
    }

    public interface IAPIRequest : IValueContainer {
        APIMethod Method { get; }

        string RequestPath { get; }

        NameValueCollection Headers { get; }

        IAPIContext Context { get; }

        string RemoteHost { get; }

        string UserAgent { get; }

        Stream InputStream { get; }

        string RawRequestPath { get; }

        string GetHeader(string name);

        object Read(Type type);

        QuerySettings GetQuery();
    }
}
