/*
 * Binds an IEndpoint handler to what it listens on, namely paths, extensions and content types,
 * together with a securer, a path lookup and a flag for serving derived paths.
 */
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.Security;
using System;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Module.Endpoint
{
    public interface IEndpointListener
    {
        IEndpoint Handler { get; }
        
        PathConfiguration GetPath(String relativePath);

        IEndpointSecurer Securer{ get;}
        
        bool ServeDerivedPaths { get; }
        
        List<ListenPath> ListenPaths { get; }
        List<String> Extensions { get; }
        List<String> ContentTypes { get; }
    }
}
