using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALRIBEX.TELRARA.API.Rest
{
    /// <summary>
    /// Resolves request paths to entities for the REST endpoints.
    /// </summary>
    public static class EntityApiHelper
    {
        /// <summary>
        /// Returns null when the pointer is null or has no identifier. A stored pointer loads its
        /// entity. Otherwise a new instance of the mapped content type is returned, which Execute
        /// saves after a saving method.
        /// </summary>
        public static IEntity GetRootEntity(ContentPointer pointer)
        {
            if (pointer != null &&
                pointer.HasIdentifier)
            {
                if (pointer.IsStored)
                {
                    return EntityStore.Load(pointer.Identifier);
                }
                else
                {
                    // Needs a public parameterless constructor on the content type. Entities that
                    // are not StorableObject get no default values.
                    var entity = (IEntity)Activator.CreateInstance(pointer.Mapping.ContentType);
                    (entity as StorableObject)?.SetDefaultValues();
                    return entity;
                }
            }
            return null;
        }

        public static ContentPointer GetPointer(IAPIContext context)
        {
            return ContentPointer.Parse(context.Request.RequestPath);
        }
    }
    /// <summary>
    /// Base for REST endpoints. It resolves the request path to a value and dispatches by method to
    /// the overridable operations, which all answer Method Not Allowed until overridden.
    /// </summary>
    public abstract class EntityRestApi<TIn, TOut> : Api
    {
        public override void Execute(IAPIContext context)
        {
            // Every request needs a signed-in user, including one with an empty path.
            Application.Current.User.EnsureSignedIn();

            if (!String.IsNullOrEmpty(context.Request.RequestPath))
            {

                var pointer = GetPointer(context);

                // Loaded before the operation runs, so changes made below the root can be saved
                // with it at the end.
                var rootEntity = EntityApiHelper.GetRootEntity(pointer);

                object methodResult = null;

                // A collection GET goes through the secured query. With a root entity, the value
                // is read along the navigation path. Otherwise the secured store loads it
                // directly.
                if (pointer.IsCollectionPointer &&
                    context.Request.Method == APIMethod.Get)
                {
                    var query = context.Request.GetQuery();
                    methodResult = SecuredEntityStore.Query(pointer, query);
                }
                else if (rootEntity != null)
                {
                    methodResult = pointer.Mapping.GetValue(rootEntity, pointer.NavigationPath, true);
                }
                else
                {
                    methodResult = SecuredEntityStore.Load(pointer);
                }

                // Run the method
                switch (context.Request.Method)
                {
                    case APIMethod.Get:
                        Get(context, pointer, methodResult);
                        break;
                    case APIMethod.Post:
                        Post(context, pointer, methodResult);
                        break;
                    case APIMethod.Patch:
                        Patch(context, pointer, methodResult);
                        break;
                    case APIMethod.Put:
                        Put(context, pointer, methodResult);
                        break;
                    case APIMethod.Delete:
                        Delete(context, pointer, methodResult);
                        break;
                }
                // Paging information is set only for a collection GET with a positive Take, and
                // only when the count is zero or more.
                if (pointer.IsCollectionPointer && context.Request.Method == APIMethod.Get)
                {
                    context.Response.Headers["Accept-Ranges"] = "entities";
                    // The query is parsed from the request a second time here.
                    var query = context.Request.GetQuery();
                    if (query.Take > 0)
                    {
                        int count = SecuredEntityStore.Count(pointer, query);
                        if (count > -1)
                        {
                            context.Response.SetPagingInformation(query, count);
                        }
                    }
                }

                // If object has root, save the object
                if (rootEntity != null && context.Request.Method.IsSavingMethod())
                {
                    rootEntity.Save();
                }
            }
            else
            {
                // An empty path serves LoadDefault, which refuses unless overridden.
                var r = LoadDefault(context);
                APIWriter.WriteObject(context.Response, r);
            }
        }

        public ContentPointer GetPointer(IAPIContext context)
        {
            return EntityApiHelper.GetPointer(context);
        }

        private void Get(IAPIContext context, ContentPointer pointer, object instance)
        {
            // The casts expect IQueryable<TIn> for collections and TIn otherwise; any other value
            // throws InvalidCastException.
            if (pointer.IsCollectionPointer)
            {
                var o = Query(context, pointer, (IQueryable<TIn>)instance);
                APIWriter.WriteObject(context.Response, o);
            }
            else
            {
                var o = Load(context, pointer, (TIn)instance);
                APIWriter.WriteObject(context.Response, o);
            }
        }

        private void Post(IAPIContext context, ContentPointer pointer, object instance)
        {
            Create(context, pointer, (TIn)instance);
        }

        private void Patch(IAPIContext context, ContentPointer pointer, object instance)
        {
            Update(context, pointer, (TIn)instance);
        }

        private void Put(IAPIContext context, ContentPointer pointer, object instance)
        {
            Replace(context, pointer, (TIn)instance);
        }

        private void Delete(IAPIContext context, ContentPointer pointer, object instance)
        {
            Delete(context, pointer, (TIn)instance);
        }

        #region Methods

        /// <summary>
        /// Maps each item through Load, and items for which Load returns null are left out. A null
        /// query gives an empty list.
        /// </summary>
        protected virtual IEnumerable<TOut> Query(IAPIContext context, ContentPointer pointer, IEnumerable<TIn> query)
        {
            var result = new List<TOut>();
            if (query != null)
            {
                foreach (var o in query)
                {
                    var res = Load(context, pointer, o);
                    if (res != null)
                    {
                        result.Add(res);
                    }
                }
            }
            return result;
        }
        protected virtual TOut LoadDefault(IAPIContext context)
        {
            throw new APIMethodNotAllowedException(context);
        }
        protected virtual TOut Load(IAPIContext context, ContentPointer pointer, TIn instance)
        {
            throw new APIMethodNotAllowedException(context);
        }

        protected virtual void Create(IAPIContext context, ContentPointer pointer, TIn instance)
        {
            throw new APIMethodNotAllowedException(context);
        }

        protected virtual void Update(IAPIContext context, ContentPointer pointer, TIn instance)
        {
            throw new APIMethodNotAllowedException(context);
        }

        protected virtual void Replace(IAPIContext context, ContentPointer pointer, TIn instance)
        {
            throw new APIMethodNotAllowedException(context);
        }

        protected virtual void Delete(IAPIContext context, ContentPointer pointer, TIn instance)
        {
            throw new APIMethodNotAllowedException(context);
        }
        #endregion
    }
}
