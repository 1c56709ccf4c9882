using System;
using CALRIBEX.TELRARA.API.Meta;
using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Security.Client;

namespace CALRIBEX.TELRARA.API.Handler
{
    /// <summary>
    /// Contract for handlers that serve entity types; IsServed decides which types a handler takes.
    /// </summary>
    public interface IEntityStoreFormatHandler
    {
        void ProcessRequest(IAPIContext context);
        
        void ProcessMetaRequest(IAPIContext context);

        IServiceDescriber GetServiceDescriber();

        APIMethod GetSupportedMethods(Client client, IContentPointer pointer);
        
        APIMethod GetMaxSupportedMethods();

        DateTime? GetModifiedDate(IAPIContext context);

        bool IsServed(Type type);

        Type GetCommunicationType(Type entityType);
    }
}
