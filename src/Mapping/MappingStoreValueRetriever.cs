using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Linq.Dynamic.Core;
using System.Resources;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Mapping
{
    /// <summary>
    /// The model store adapter over the mapping store and what the modules registered with
    /// Application.Current.Mapping (configure it as the mapping store's valueRetriever).
    /// </summary>
    public class MappingStoreValueRetriever : IDynamicValue
    {
        private static ApplicationMappingConfiguration Configuration
        {
            get { return Application.Current.Mapping; }
        }

        public DateTime? GetProcessLastRunDate(Type processType)
        {
            var process = Configuration.Processes.FirstOrDefault(p => p.Type == processType);
            return process == null ? null : process.LastRunDate;
        }

        public IEnumerable<Type> GetTypesLoaded()
        {
            return MappingStore.Types;
        }

        public IDashboardContentProvider GetGlobalDashboardContentProvider()
        {
            var context = Application.SecurityContext;
            return context == null || context.UserPolicy == null ? null : context.UserPolicy.GetDashboardProvider();
        }

        public IDashboardContentProvider GetDashboardContentProvider(Type t)
        {
            var context = Application.SecurityContext;
            return context == null || context.UserPolicy == null ? null : context.UserPolicy.GetDashboardProvider(t);
        }

        public IEnumerable<string> GetProperties(Type t)
        {
            var names = t.GetMapping().AllItems().Select(i => i.Name).ToList();
            var order = Configuration.Sorters.Select(s => s.GetOrder(t)).FirstOrDefault(o => o != null);
            if (order == null)
            {
                return names;
            }
            // Sorted names first, in the sorter's order; the rest after, as declared.
            return order.Where(names.Contains).Concat(names.Where(n => !order.Contains(n))).ToList();
        }

        public IEnumerable<string> GetProperties(Type t, string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return GetProperties(t);
            }
            return GetProperties(GetItem(t, path).ContentType);
        }

        /// <summary>
        /// The content at a pointer path as a query: all stored items of a type, or the items of a
        /// collection member; skipped and taken as the settings say.
        /// </summary>
        public IQueryable GetQuery(string path, QuerySettings query)
        {
            IQueryable result = GetQuery(path);
            if (query != null)
            {
                if (query.StartIndex > 0)
                {
                    result = result.Skip(query.StartIndex);
                }
                if (query.Amount > 0)
                {
                    result = result.Take(query.Amount);
                }
            }
            return result;
        }

        /// <summary>
        /// The number of items at the pointer path, without paging.
        /// </summary>
        public int GetCount(string path, QuerySettings query)
        {
            return GetQuery(path).Count();
        }

        private IQueryable GetQuery(string path)
        {
            var pointer = ContentPointer.Parse(path);
            if (!pointer.IsCollectionPointer)
            {
                throw new QueryException(String.Format("'{0}' does not point at a collection.", path));
            }
            IQueryable result = null;
            if (!pointer.HasIdentifier)
            {
                result = EntityStore.Query(pointer.Mapping.ContentType);
            }
            else
            {
                var items = (pointer.GetWorkingObject() as IEnumerable) ?? new object[0];
                result = Queryable.AsQueryable(items);
            }
            return result;
        }

        /// <summary>
        /// Two entities are equal by ID; other values by Equals.
        /// </summary>
        public bool AvailableValuesAreEqual(object obj1, object obj2)
        {
            if (obj1 is IEntity && obj2 is IEntity)
            {
                return ((IEntity)obj1).ID == ((IEntity)obj2).ID;
            }
            return Object.Equals(obj1, obj2);
        }

        public IEnumerable<NavigationStructureItem> GetNavigationStructure()
        {
            return Configuration.VirtualEnvironments;
        }

        /// <summary>
        /// Converts text to the type of the member at the path; an entity is loaded by its id.
        /// </summary>
        public object GetValueFromString(Type type, Path path, string value)
        {
            var item = GetItem(type, path.ToString());
            if (item.ContentType.Inherits<IEntity>())
            {
                object entity = null;
                if (!String.IsNullOrEmpty(value))
                {
                    entity = EntityStore.Load(Guid.Parse(value));
                }
                return entity;
            }
            return ValueRetriever.ConvertValue(item.Type, value);
        }

        public bool HasProperty(Type t, Path path)
        {
            return t.GetMapping().NavigateTo(path.ToString()) != null;
        }

        public IEnumerable<Type> GetDerivedTypes(Type type)
        {
            return MappingStore.Types.Where(t => t != type && t.Inherits(type)).ToList();
        }

        public MappingType GetMappingType(Type t, Path path)
        {
            var item = t.GetMapping().NavigateTo(path == null ? null : path.ToString());
            if (item == null)
            {
                return MappingType.Unknown;
            }
            if (item.PropertyInfo.IsDefinedInChain<DynamicEnumeratorAttribute>())
            {
                return MappingType.DynamicEnumerator;
            }
            if (item is RelatedCollectionBase)
            {
                return MappingType.RelatedCollection;
            }
            return MappingType.Property;
        }

        /// <summary>
        /// The names of the entity store formats that the configured endpoints serve.
        /// </summary>
        public IEnumerable<string> GetEntityStoreFormatHandlers()
        {
            return Configuration.API.EntityStoreFormats.Select(f => f.Name).ToList();
        }

        /// <summary>
        /// The pointer for the path; throws NotAuthorizedException when the current security
        /// context does not allow the level on it. Level None (OPTIONS) needs no authorization.
        /// </summary>
        public IContentPointer GetPointer(string path, AuthorizationLevel level)
        {
            return Authorize(ContentPointer.Parse(path), level);
        }

        /// <summary>
        /// A pointer to a new item: of the type a collection path names, or the path's own item.
        /// </summary>
        public IContentPointer CreatePointer(string path, AuthorizationLevel level)
        {
            var pointer = ContentPointer.Parse(path);
            if (pointer.IsCollectionPointer && !pointer.HasIdentifier)
            {
                pointer = ContentPointer.Parse(path.TrimEnd('/') + "/" + ContentPointer.NewIdentifier);
            }
            return Authorize(pointer, level);
        }

        private static IContentPointer Authorize(IContentPointer pointer, AuthorizationLevel level)
        {
            var context = Application.SecurityContext;
            if (context != null && level != AuthorizationLevel.None && !context.IsAuthorized(pointer, level))
            {
                throw new NotAuthorizedException(String.Format("Not authorized to {0} on '{1}'.", level, pointer));
            }
            return pointer;
        }

        /// <summary>
        /// Every stored entity that references the instance (directly or in a collection) has the
        /// reference removed and is saved.
        /// </summary>
        public void RemoveAssociations(IEntity instance)
        {
            foreach (var mapping in MappingStore.GetModel().Mappings.Where(m => m.IsPersistent))
            {
                foreach (var relation in mapping.Relations.Where(r => r.IsPersistent && instance.GetType().Inherits(r.ContentType)))
                {
                    foreach (IEntity owner in EntityStore.Query(mapping.ContentType))
                    {
                        if (relation is RelatedCollection)
                        {
                            var list = relation.GetValue(owner) as System.Collections.IList;
                            if (list != null && list.Contains(instance))
                            {
                                list.Remove(instance);
                                EntityHelper.Save(owner);
                            }
                        }
                        else if (!(relation is RelatedCollectionBase) && Object.Equals(relation.GetValue(owner), instance))
                        {
                            relation.SetValue(owner, null);
                            EntityHelper.Save(owner);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An entity is serialized as its id, an enum as its name.
        /// </summary>
        public object ToSerializationValue(object value)
        {
            if (value is IEntity)
            {
                return ((IEntity)value).ID;
            }
            if (value is Enum)
            {
                return value.ToString();
            }
            return value;
        }

        public IEnumerable<IEntityEventListener> GetEventListeners(Type t)
        {
            return Configuration.EventListeners.Where(l => t.Inherits(l.EntityType)).ToList();
        }

        public Type GetPropertyType(Type t, Path path)
        {
            return GetItem(t, path.ToString()).Type;
        }

        /// <summary>
        /// True when a registered concrete class derives from or implements the type.
        /// </summary>
        public bool IsImplemented(Type t)
        {
            return GetDerivedTypes(t).Any(d => d.IsClass && !d.IsAbstract);
        }

        public bool HasDerivedTypes(Type t)
        {
            return GetDerivedTypes(t).Any();
        }

        public bool IsModuleLoaded(Type t)
        {
            return Configuration.Modules.IsRegistered(t);
        }

        public bool IsTypeLoaded(Type t)
        {
            return MappingStore.Types.Contains(t);
        }

        /// <summary>
        /// The values of the enum at the path with their labels (translation key
        /// "{EnumName}_{Value}", else the value's name).
        /// </summary>
        public Dictionary<object, string> GetEnumValues(Type type, Path path)
        {
            Type enumType = GetItem(type, path.ToString()).ContentType;
            var result = new Dictionary<object, string>();
            if (enumType.IsEnum)
            {
                foreach (var value in Enum.GetValues(enumType))
                {
                    result.Add(value, Translate(String.Format("{0}_{1}", enumType.Name, value)) ?? value.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// The label from the registered title translations: "{Type}" for the type itself,
        /// "{Type}_{Property}" for a member, looked up on the owning type and then its base types;
        /// the name itself when no translation has it.
        /// </summary>
        public string GetLabel(Type t, Path path)
        {
            string text = path == null ? null : path.ToString();
            Type owner = t;
            string name = null;
            if (!String.IsNullOrEmpty(text))
            {
                int dot = text.LastIndexOf('.');
                if (dot > 0)
                {
                    owner = GetItem(t, text.Substring(0, dot)).ContentType;
                }
                name = text.Substring(dot + 1);
                if (owner.GetMapping().Navigate(name) == null)
                {
                    throw new PathNotFoundException(path);
                }
            }
            for (Type x = owner; x != null && x != typeof(object); x = x.BaseType)
            {
                string label = Translate(name == null ? x.Name : String.Format("{0}_{1}", x.Name, name));
                if (label != null)
                {
                    return label;
                }
            }
            return name ?? owner.Name;
        }

        private string Translate(string key)
        {
            foreach (ResourceManager translation in Configuration.TitleTranslations)
            {
                string value = translation.GetString(key);
                if (value != null)
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// Asks the current security context; without one (no request) everything is allowed.
        /// </summary>
        public bool IsAuthorized(IEntity t, Path path, AuthorizationLevel level)
        {
            var context = Application.SecurityContext;
            return context == null || context.IsAuthorized(t.GetType(), path, level);
        }

        private static ValueItem GetItem(Type t, string path)
        {
            var item = t.GetMapping().NavigateTo(path);
            if (item == null)
            {
                throw new PathNotFoundException(path);
            }
            return item;
        }
    }
}
