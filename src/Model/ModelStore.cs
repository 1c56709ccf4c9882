using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Module;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Represents a proxy model store. 
    /// </summary>
    public static class ModelStore
    {
        #region Fields

        /// <summary>
        /// Guards the lazy creation of the value retriever so concurrent first callers share one
        /// instance.
        /// </summary>
        static object _syncLock = new object();
        static IDynamicValue _adapter;

        #endregion

        #region Properties

        /// <summary>
        /// Built on first use from the mapping store adapter and cached; every public member below
        /// delegates to it.
        /// </summary>
        internal static IDynamicValue Adapter
        {
            get
            {
                // The unlocked check avoids locking on every call; the inner check stops a thread
                // that waited from building a second retriever.
                if (_adapter == null)
                {
                    lock (_syncLock)
                    {
                        if (_adapter == null)
                        {
                            _adapter = Application.Configuration.MappingStore.Adapter.CreateValueRetriever();
                        }
                    }
                }

                return _adapter;
            }
        }

        #endregion

        #region Methods

        public static DateTime? GetProcessLastRunDate(Type processType)
        {
            return Adapter.GetProcessLastRunDate(processType);
        }

        public static IEnumerable<Type> GetTypesLoaded()
        {
            return Adapter.GetTypesLoaded();
        }

        public static IDashboardContentProvider GetGlobalDashboardContentProvider()
        {
            return Adapter.GetGlobalDashboardContentProvider();
        }

        public static IDashboardContentProvider GetDashboardContentProvider<T>()
            where T : IEntity
        {
            return GetDashboardContentProvider(typeof(T));
        }

        public static IDashboardContentProvider GetDashboardContentProvider(Type t)
        {
            return Adapter.GetDashboardContentProvider(t);
        }

        /// <summary>
        /// True when the adapter returns any provider for the type; a null result counts as no
        /// provider.
        /// </summary>
        public static bool HasDashboardProvider(Type t)
        {
            return GetDashboardContentProvider(t) != null;
        }

        public static IEnumerable<string> GetProperties(Type t)
        {
            return Adapter.GetProperties(t);
        }

        public static IEnumerable<string> GetProperties(Type t, string path)
        {
            return Adapter.GetProperties(t, path);
        }

        public static IQueryable GetQuery(string path, QuerySettings query)
        {
            return Adapter.GetQuery(path, query);
        }

        /// <summary>
        /// Returns the number of entities in the entity store at the specified string path beginning at
        /// a <see cref="T:CALRIBEX.TELRARA.Model.ContentRoot"/> class.
        /// </summary>
        /// <remarks>
        /// The path strings are comprised of each <see cref="P:System.Type.FullName"/> that describes
        /// the property containing entities. Filtering is donoted by bracket after the <see cref="P:System.Type.FullName"/>
        /// to identify the specific result inside of the collection. Additional paths are identified with
        /// the reverse slash '/' to index the next property. A double // is used for filtering as it will search
        /// all child types of the container in the path.
        /// </remarks>
        /// <param name="path"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        public static int GetCount(string path, QuerySettings query)
        {
            return Adapter.GetCount(path, query);
        }

        /// <summary>
        /// Same as GetCount with a null QuerySettings, which counts without a filter.
        /// </summary>
        public static int GetCount(string path)
        {
            return Adapter.GetCount(path, null);
        }

        /// <summary>
        /// Same as GetQuery with a null QuerySettings.
        /// </summary>
        public static IQueryable GetQuery(string path)
        {
            return GetQuery(path, null);
        }

        public static bool AvailableValuesAreEqual(object obj1, object obj2)
        {
            return Adapter.AvailableValuesAreEqual(obj1, obj2);
        }

        public static IEnumerable<NavigationStructureItem> GetNavigationStructure()
        {
            return Adapter.GetNavigationStructure();
        }

        public static object GetValueFromString(Type type, Path path, string value)
        {
            return Adapter.GetValueFromString(type, path, value);
        }

        public static bool HasProperty(Type t, Path path)
        {
            return Adapter.HasProperty(t, path);
        }

        public static IEnumerable<Type> GetDerivedTypes(Type type)
        {
            return Adapter.GetDerivedTypes(type);
        }

        public static MappingType GetMappingType(Type t, Path path)
        {
            return Adapter.GetMappingType(t, path);
        }

        public static IEnumerable<string> GetEntityStoreFormatHandlers()
        {
            return Adapter.GetEntityStoreFormatHandlers();
        }

        public static IContentPointer GetPointer(string path, AuthorizationLevel level)
        {
            return Adapter.GetPointer(path, level);
        }

        public static void RemoveAssociations(IEntity instance)
        {
            Adapter.RemoveAssociations(instance);
        }

        public static object ToSerializationValue(object value)
        {
            return Adapter.ToSerializationValue(value);
        }

        public static IContentPointer CreatePointer(string path, AuthorizationLevel level)
        {
            return Adapter.CreatePointer(path, level);
        }

        public static IEnumerable<IEntityEventListener> GetEventListeners(Type t)
        {
            return Adapter.GetEventListeners(t);
        }

        public static Type GetPropertyType(Type t, Path path)
        {
            return Adapter.GetPropertyType(t, path);
        }

        /// <summary>
        /// Overloads for generics pass typeof(T) to the Type-based versions, so both forms always
        /// give the same answer.
        /// </summary>
        public static bool IsModuleLoaded<T>()
            where T : IModule
        {
            return IsModuleLoaded(typeof(T));
        }

        public static bool IsImplemented(Type t)
        {
            return Adapter.IsImplemented(t);
        }

        public static bool HasDerivedTypes<T>()
        {
            return HasDerivedTypes(typeof(T));
        }

        public static bool HasDerivedTypes(Type t)
        {
            return Adapter.HasDerivedTypes(t);
        }

        public static bool IsImplemented<T>()
        {
            return IsImplemented(typeof(T));
        }

        public static bool IsModuleLoaded(Type t)
        {
            return Adapter.IsModuleLoaded(t);
        }

        public static bool IsTypeLoaded<T>()
        {
            return IsTypeLoaded(typeof(T));
        }

        public static bool IsTypeLoaded(Type t)
        {
            return Adapter.IsTypeLoaded(t);
        }

        public static Dictionary<object, string> GetEnumValues(Type type, Path path)
        {
            return Adapter.GetEnumValues(type, path);
        }

        public static string GetLabel(Type t, Path path)
        {
            return Adapter.GetLabel(t, path);
        }

        public static bool IsAuthorized(IEntity t, Path path, AuthorizationLevel level)
        {
            return Adapter.IsAuthorized(t, path, level);
        }

        #endregion
    }
}
