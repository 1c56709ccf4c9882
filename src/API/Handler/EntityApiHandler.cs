using System;
using CALRIBEX.TELRARA.API.Meta;
using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.Resources;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Security.Client;

namespace CALRIBEX.TELRARA.API.Handler
{
    /// <summary>
    /// Base for entity handlers; picks a status from the HTTP verb and the stored state of the
    /// current content pointer.
    /// </summary>
    public abstract class EntityAPIHandler : IEntityStoreFormatHandler
    {
        public abstract APIMethod GetSupportedMethods(Client client, IContentPointer pointer);
        public abstract APIMethod GetMaxSupportedMethods();

        protected APIStatus GetStatus(IAPIContext context)
        {
            IContentPointer pointer = Application.SecurityContext.Pointer;

            switch (context.Request.Method)
            {
                case APIMethod.Patch:
                case APIMethod.Put:
                    // Saves return 205 Reset Content so clients refresh their view.
                    return new APIStatus(StatusCode.RESET_CONTENT, Message.ItemSaved);
                case APIMethod.Delete:
                    // Removing a stored item from a collection reports removed; deleting an
                    // unstored item reports deleted, both with 205.
                    if (pointer.IsStored && pointer.IsCollectionPointer)
                        return new APIStatus(StatusCode.RESET_CONTENT, Resources.Message.ItemRemoved);
                    else if (!pointer.IsStored)
                        return new APIStatus(StatusCode.RESET_CONTENT, Resources.Message.ItemDeleted);

                    // Any other delete gives 204 with no body.
                    return new APIStatus(StatusCode.NO_CONTENT, Resources.Message.ItemDeleted);
                default:
                    return new APIStatus(StatusCode.OK);
            }
        }

        protected abstract void ProcessRequestInternal(IAPIContext context);

        public void ProcessRequest(IAPIContext context)
        {
            ProcessRequestInternal(context);

            if (context.Response.Status == null)
                context.Response.Status = GetStatus(context);
        }

        public virtual System.DateTime? GetModifiedDate(IAPIContext context)
        {
            return null;
        }

        public virtual IServiceDescriber GetServiceDescriber()
        {
            return null;
        }

        public virtual Type GetCommunicationType(Type t)
        {
            return null;
        }

        public virtual void ProcessMetaRequest(IAPIContext context)
        {

        }

        public abstract bool IsServed(Type t);
    }
}
