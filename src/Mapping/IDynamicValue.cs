using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Mapping
{
    /// <summary>
    /// The adapter behind ModelStore (configured as the mapping store's valueRetriever): model
    /// metadata, labels and pointers over the registered types.
    /// </summary>
    public interface IDynamicValue
    {
        DateTime? GetProcessLastRunDate(Type processType);
        IEnumerable<Type> GetTypesLoaded();
        IDashboardContentProvider GetGlobalDashboardContentProvider();
        IDashboardContentProvider GetDashboardContentProvider(Type t);
        IEnumerable<string> GetProperties(Type t);
        IEnumerable<string> GetProperties(Type t, string path);
        /// <summary>
        /// GetQuery and GetCount take the same path and QuerySettings, so a caller can pair a page
        /// of results with its count.
        /// </summary>
        IQueryable GetQuery(string path, QuerySettings query);
        int GetCount(string path, QuerySettings query);
        bool AvailableValuesAreEqual(object obj1, object obj2);
        IEnumerable<NavigationStructureItem> GetNavigationStructure();
        object GetValueFromString(Type type, Path path, string value);
        bool HasProperty(Type t, Path path);
        IEnumerable<Type> GetDerivedTypes(Type type);
        MappingType GetMappingType(Type t, Path path);
        IEnumerable<string> GetEntityStoreFormatHandlers();
        /// <summary>
        /// GetPointer and CreatePointer share one signature; both take the path as a string and the
        /// authorization level asked for.
        /// </summary>
        IContentPointer GetPointer(string path, AuthorizationLevel level);
        void RemoveAssociations(IEntity instance);
        object ToSerializationValue(object value);
        IContentPointer CreatePointer(string path, AuthorizationLevel level);
        IEnumerable<IEntityEventListener> GetEventListeners(Type t);
        Type GetPropertyType(Type t, Path path);
        bool IsImplemented(Type t);
        bool HasDerivedTypes(Type t);
        bool IsModuleLoaded(Type t);
        bool IsTypeLoaded(Type t);
        Dictionary<object, string> GetEnumValues(Type type, Path path);
        string GetLabel(Type t, Path path);
        bool IsAuthorized(IEntity t, Path path, AuthorizationLevel level);
    }

    /// <summary>
    /// Changes model metadata at run time (the mapping store's metaInfoManipulator).
    /// </summary>
    public interface IMetaInfoManipulator
    {
        /// <summary>
        /// Takes the path as a plain string, unlike the Path-typed members of IDynamicValue.
        /// </summary>
        void SetMaxLength(Type type, string path, int value);
    }
}
