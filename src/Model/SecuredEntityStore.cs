using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// The entity store by content pointer, after the security context authorized the pointer
    /// (NotAuthorizedException otherwise).
    /// </summary>
    public static class SecuredEntityStore
    {
        /// <summary>
        /// The items of a collection pointer, paged by the query settings (an IQueryable of the
        /// collection's item type).
        /// </summary>
        public static object Query(ContentPointer pointer, QuerySettings query)
        {
            ModelStore.GetPointer(pointer.ToString(), AuthorizationLevel.Query);
            return ModelStore.GetQuery(pointer.ToString(), query);
        }

        /// <summary>
        /// The content the pointer addresses.
        /// </summary>
        public static object Load(ContentPointer pointer)
        {
            return ModelStore.GetPointer(pointer.ToString(), AuthorizationLevel.Select).GetWorkingObject();
        }

        /// <summary>
        /// The number of items of a collection pointer without paging; -1 when the pointer
        /// addresses no collection.
        /// </summary>
        public static int Count(ContentPointer pointer, QuerySettings query)
        {
            if (!pointer.IsCollectionPointer)
            {
                return -1;
            }
            ModelStore.GetPointer(pointer.ToString(), AuthorizationLevel.Query);
            return ModelStore.GetCount(pointer.ToString(), query);
        }
    }
}
