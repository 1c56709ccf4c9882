/*
 * For a relative path configuration, returns both a service describer and a title.
 */
using CALRIBEX.TELRARA.API.Meta;
using System;

namespace CALRIBEX.TELRARA.Module.Endpoint
{
    public interface IDescribableHandler
    {
        IServiceDescriber GetServiceDescriber(PathConfiguration relativePath);
        String GetTitle(PathConfiguration relativePath);
    }
}
