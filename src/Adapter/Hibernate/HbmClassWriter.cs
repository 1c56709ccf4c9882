using CALRIBEX.TELRARA.Adapter.Hibernate.HbmModel;
using CALRIBEX.TELRARA.Adapter.Hibernate.HbmModel.V1;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using NHibernate.Cfg;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using List = System.Collections.Generic.List<object>;

namespace CALRIBEX.TELRARA.Adapter.Hibernate
{
    internal partial class HbmClassWriter
    {
        IPersistentPattern _pattern;
        private Configuration _configuration;
        private Dictionary<Type, object> _classes = new Dictionary<Type, object>();
        private Dictionary<Type, import> _imports = new Dictionary<Type, import>();
        private List<databaseobject> _scripts = new List<databaseobject>();

        public HbmClassWriter(Configuration configuration, IPersistentPattern pattern)
        {
            _pattern = pattern;
            _configuration = configuration;
        }

        #region EnsureType

        /// <summary>
        /// Walks up from t to the nearest type marked with PersistedEntityAttribute (not
        /// inherited). If none is found but t implements IEntity, typeof(IEntity) is returned so
        /// the subclass still gets a parent; otherwise null, which makes the caller map t as a root
        /// class.
        /// </summary>
        private Type FindExtends(Type t)
        {
            var x = t;
            while (x != null && (!x.IsDefined<PersistedEntityAttribute>(false)))
                x = x.BaseType;

            if (x == null && t.Inherits<IEntity>())
            {
                return typeof(IEntity);
            }

            return x;
        }

        /// <summary>
        /// Climbs from t to the first base type carrying PersistedEntityAttribute, registering the
        /// interfaces of each base type passed on the way, and then maps that type. If no type in
        /// the chain carries the attribute, only the interfaces are visited and nothing else is
        /// mapped.
        /// </summary>
        private void AddType(Type t)
        {
            while (t != null && (!t.IsDefined<PersistedEntityAttribute>(false)))
            {
                t = t.BaseType;
                // The null check has to come before GetInterfaces, because stepping past
                // System.Object leaves t null.
                if (t == null)
                    break;
                var intfs = t.GetInterfaces();
                foreach (var intf in intfs)
                {
                    AddType(intf);
                }
            }
            if (t != null)
            {
                var entityAttribute = t.GetCustomAttribute<PersistedEntityAttribute>(false);
                if (entityAttribute != null)
                {
                    AddType(t, entityAttribute);
                }
            }
        }

        /// <summary>
        /// Maps one attributed type. Types already known to the configuration or to this writer are
        /// skipped, so repeated or recursive calls for the same type add it only once.
        /// </summary>
        private void AddType(Type t, PersistedEntityAttribute entityAttribute)
        {
            if (IsPersistent(t))
                return;

            Mapping.Class mapping = t.GetMapping();
            IPersistentPattern pattern = _pattern;

            Type extends = null;
            // An explicit attribute names its parent directly. Otherwise the nearest attributed
            // base type is searched for, which may turn out to be typeof(IEntity).
            if (entityAttribute.IsExplicit)
            {
                extends = entityAttribute.Extends;
            }
            else
            {
                if (t.BaseType != null)
                {
                    extends = FindExtends(t.BaseType);
                }
            }
            // A type is a root class when it has no parent or asks for PersistMode.SuperClass. Any
            // other type becomes a joined subclass of its parent.
            if (extends == null || entityAttribute.PersistMode == PersistMode.SuperClass)
            {
                GetClassMapping(mapping, pattern);
            }
            else
            {
                // The parent has to be mapped before the child, so that GetJoinedSubClassMapping
                // can rely on it. AddType guards its own re-entry through IsPersistent.
                if (!_classes.ContainsKey(extends))
                {
                    AddType(extends);
                }

                GetJoinedSubClassMapping(mapping, extends.GetMapping(), pattern);
            }
        }

        private IEnumerable<ValueItem> GetStorableItems(Mapping.Class mapping, IPersistentPattern pattern)
        {
            return pattern.GetItems(mapping);
        }

        /// <summary>
        /// Collects the declared items of every mapping level from 'mapping' up to, but not
        /// including, baseType. Columns owned by the parent table are therefore left out of the
        /// joined-subclass table. Properties that also exist on IEntity are skipped as well.
        /// </summary>
        private IEnumerable<ValueItem> GetStorableItems(Mapping.Class mapping, Mapping.Class baseType, IPersistentPattern pattern)
        {
            Class m = mapping;
            List<ValueItem> result = new List<ValueItem>();
            while (m != null && m != baseType)
            {
                var items = pattern.GetItems(m).Where(i => i.IsDeclared);
                foreach (var item in items)
                {
                    if (typeof(IEntity).GetProperty(item.Name) == null)
                    {
                        // Each item is resolved through the leaf mapping by name, so the ValueItem
                        // returned belongs to the leaf mapping rather than to the base level where
                        // it was found.
                        ValueItem child = mapping.Navigate(item.Name);
                        result.Add(child);
                    }
                }
                m = m.BaseMapping;
            }
            return result;
        }

        /// <summary>
        /// A type counts as mapped if the configuration already imports its full name or if this
        /// writer has queued it. This prevents duplicate class elements across writers and within a
        /// single run.
        /// </summary>
        private bool IsPersistent(Type t)
        {
            return _configuration.Imports.ContainsKey(t.FullName) || _classes.ContainsKey(t);
        }

        /// <summary>
        /// Entry point. Non-static persistent mappings become classes. Every other IEntity type is
        /// only imported, at most once per type, so queries can still name it.
        /// </summary>
        public void AddMappingStore()
        {
            Mapping.Model model = Mapping.MappingStore.GetModel();
            foreach (Mapping.Class m in model.Mappings)
            {
                if (!m.IsStatic && m.IsPersistent)
                {
                    AddType(m.ContentType);
                }
                else
                {
                    if (!_imports.ContainsKey(m.ContentType) && (m.ContentType.Inherits<IEntity>()))
                    {
                        import import = new import();
                        import.@class = GetClassString(m.ContentType);
                        _imports.Add(m.ContentType, import);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds a single mapping document with autoimport switched off, so only the explicit
        /// import entries register short names. It is serialized into memory and fed to the
        /// configuration. In debug mode a copy is also written to the working directory first.
        /// </summary>
        public void Write()
        {
            hibernatemapping mapping = new hibernatemapping();
            mapping.autoimport = false;
            foreach (KeyValuePair<Type, object> kvp in _classes)
            {
                mapping.Items.Add(kvp.Value);
            }
            foreach (KeyValuePair<Type, import> kvp in _imports)
            {
                mapping.import.Add(kvp.Value);
            }
            mapping.databaseobject.AddRange(_scripts);
            if (CALRIBEX.TELRARA.Application.Configuration.EntityStore.Adapter.Debug)
            {
                string output = System.IO.Path.Combine(TELRARA.Application.Configuration.Environment.WorkingDirectory.FullName, String.Format("nhibernate-mapping-{0}.hbm.xml", TELRARA.Application.Version));
                Write(mapping, output);
            }
            // AddInputStream reads from the current position, so the stream has to be rewound
            // after serialization.
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                XmlSerializer ser = new XmlSerializer(typeof(hibernatemapping));
                ser.Serialize(ms, mapping);
                ms.Position = 0;
                _configuration.AddInputStream(ms);
            }
        }

        /// <summary>
        /// Creates the target directory when it is missing and overwrites any existing file of the
        /// same name.
        /// </summary>
        public void Write(hibernatemapping mapping, string filename)
        {
            System.IO.FileInfo finfo = new System.IO.FileInfo(filename);
            if (!finfo.Directory.Exists)
            {
                finfo.Directory.Create();
            }
            using (FileStream fs = new FileStream(filename, FileMode.Create))
            {
                XmlSerializer ser = new XmlSerializer(typeof(hibernatemapping));
                ser.Serialize(fs, mapping);
                fs.Position = 0;
            }
        }

        /// <summary>
        /// A read-only entity store gets a read-only second-level cache. Any other store gets
        /// read-write.
        /// </summary>
        private void SetCacheMode(cacheType cache)
        {
            if (TELRARA.Application.Configuration.EntityStore.Readonly)
            {
                cache.usage = cacheTypeUsage.@readonly;
            }
            else
            {
                cache.usage = cacheTypeUsage.readwrite;
            }
        }

        #region Component

        /// <summary>
        /// Builds a component for a non-entity related value, with a prefix made from the
        /// component's name. An item marked ComponentParentRefence becomes the back-reference to
        /// the parent instead of a column. A component with no mapped members comes back as null
        /// and is left out by the caller.
        /// </summary>
        private component GetComponentMapping(Mapping.Class rootEntity, ValueItem entity, IPersistentPattern pattern)
        {
            component hbm = new component();
            hbm.name = entity.Name;
            if (entity is IRelatedMapping)
            {
                IRelatedMapping i = entity as IRelatedMapping;
                var items = GetStorableItems(i.Mapping, pattern);
                foreach (var item in items)
                {
                    PersistedStateAttribute s = item.PropertyInfo.GetCustomAttributeInChain<PersistedStateAttribute>();
                    if (item.PropertyInfo.IsDefinedInChain<ComponentParentRefenceAttribute>())
                    {
                        hbm.parent = new parent();
                        hbm.parent.name = item.Name;
                    }
                    else
                    {
                        object value = GetValueItem(rootEntity, hbm, item, entity.Name);
                        if (value != null)
                        {
                            hbm.Items.Add(value);
                        }
                    }
                }
            }
            if (hbm.Items.Count > 0)
                return hbm;
            else
                return null;
        }

        #endregion
        #region Class

        /// <summary>
        /// Builds a root class with a guid id, a table name and IEntity's members, and registers it
        /// in _classes before its items are mapped.
        /// </summary>
        private @class GetClassMapping(Mapping.Class entity, IPersistentPattern pattern)
        {
            @class mapping = new @class();
            if (TELRARA.Application.Configuration.EntityStore.Adapter.Cache)
            {
                mapping.CacheSettings = new cacheType();
                SetCacheMode(mapping.CacheSettings);
            }
            // The class is registered before its relations are processed, so that EnsurePersistent
            // and AddType see it and do not recurse back into it.
            _classes.Add(entity.ContentType, mapping);
            mapping.name = GetClassString(entity.Type);

            SetTableName(entity, mapping);

            SetPrimaryKey(entity, mapping);

            IEnumerable<ValueItem> items = GetStorableItems(entity, pattern);

            SetValueItems(entity, mapping, items);

            SetEntityItems(entity, mapping);

            return mapping;
        }

        /// <summary>
        /// A root class below IEntity is not joined to the IEntity table, so it carries IEntity's
        /// persisted members itself, as IEntity.hbm.xml maps them: CreatedDate, LastSavedDate and
        /// Index, which the database numbers as an identity column.
        /// </summary>
        private void SetEntityItems(Mapping.Class entity, @class mapping)
        {
            if (!entity.IsEntityType)
                return;
            property created = GetProperty(entity, entity.Navigate("CreatedDate") as Property, new PersistedStateAttribute(), null);
            created.notnull = true;
            mapping.Items.Add(created);
            mapping.Items.Add(GetProperty(entity, entity.Navigate("LastSavedDate") as Property, new PersistedStateAttribute(), null));
            mapping.Items.Add(GetProperty(entity, entity.Navigate("Index") as Property, new PersistedGeneratedIdentifierAttribute(), null));
        }

        /// <summary>
        /// Builds a joined subclass whose key column is named after the entity, or after its
        /// persisted name, and has a foreign key to the parent's table. Throws MappingException if
        /// the entity does not derive from 'extends'.
        /// </summary>
        private joinedsubclass GetJoinedSubClassMapping(Mapping.Class entity, Mapping.Class extends, IPersistentPattern pattern)
        {
            if (!entity.Inherits(extends))
                throw new CALRIBEX.TELRARA.Mapping.MappingException("Inheritance error.");

            joinedsubclass mapping = new joinedsubclass();
            mapping.extends = GetClassString(extends.ContentType);
            mapping.key = new key();

            string columnName = GetStoreName(entity);
            string refColumnName = GetStoreName(extends);

            if (entity.IsPersistent)
            {
                PersistedStateAttribute s = entity.PersistInformation;
                if (!String.IsNullOrEmpty(s.Name))
                {
                    columnName = s.Name;
                }
            }
            if (extends.IsPersistent)
            {
                PersistedStateAttribute s = extends.PersistInformation;
                if (!String.IsNullOrEmpty(s.Name))
                {
                    refColumnName = s.Name;
                }
            }
            mapping.key.column = new List<column>();
            var c = new column();
            mapping.key.column.Add(c);
            c.name = GetColumnName(columnName);
            c.index = GetIndexKeyName("", entity, entity.Identifier, null);
            // For example, refColumnName "Party" and columnName "Person" give
            // FK_JoinedSubclass_Party_Person.
            mapping.key.foreignkey = GetConstraintName(String.Format("FK_JoinedSubclass_{0}_{1}", refColumnName, columnName));
            _classes.Add(entity.ContentType, mapping);
            mapping.name = GetClassString(entity.ContentType);
            SetTableName(entity, mapping);
            Type t = entity.ContentType;
            Class m = t.GetMapping();
            Class baseType = extends.Type.GetMapping();
            IEnumerable<ValueItem> items = GetStorableItems(m, baseType, pattern);

            SetValueItems(m, mapping, items);

            return mapping;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Collection elements use proxy laziness unless a PersistedRelationAttribute turns off
        /// Lazy.
        /// </summary>
        private restrictedLaziness GetRestrictedlazyMode(ValueItem relation, PersistedStateAttribute settings)
        {
            restrictedLaziness lazy = restrictedLaziness.proxy;
            if (settings is PersistedRelationAttribute)
            {
                PersistedRelationAttribute s = settings as PersistedRelationAttribute;
                if (!s.Lazy)
                {
                    lazy = restrictedLaziness.@false;
                }
            }
            return lazy;
        }

        /// <summary>
        /// Eager loading wins whenever Lazy is false. Otherwise a target with storable derived
        /// types gets noproxy, since a proxy of the base type could not be cast to the real
        /// subtype. All other targets use proxy.
        /// </summary>
        private laziness GetlazyMode(ValueItem relation, PersistedStateAttribute settings)
        {
            if (settings is PersistedRelationAttribute)
            {
                PersistedRelationAttribute s = settings as PersistedRelationAttribute;
                if (!s.Lazy)
                {
                    return laziness.@false;
                }
            }
            if (relation is IRelatedMapping)
            {
                IRelatedMapping x = relation as IRelatedMapping;
                if (x.Mapping.HasStorableDerivedTypes)
                {
                    return laziness.noproxy;
                }
            }
            return laziness.proxy;
        }

        /// <summary>
        /// Turning off lazy loading also switches the fetch mode from a separate select to a join.
        /// </summary>
        private fetchMode GetFetchMode(ValueItem relation, PersistedStateAttribute settings)
        {
            fetchMode fetch = fetchMode.select;
            if (settings is PersistedRelationAttribute)
            {
                PersistedRelationAttribute s = settings as PersistedRelationAttribute;
                if (!s.Lazy)
                {
                    fetch = fetchMode.join;
                }
            }

            return fetch;
        }

        /// <summary>
        /// The default cascade is SaveUpdate. A CascadeSettingsAttribute overrides it, and a
        /// collection whose remove method is Delete gets Cascade.All, so removed children are
        /// deleted.
        /// </summary>
        private Cascade GetCascadeMode(ValueItem relation, PersistedStateAttribute settings)
        {
            Cascade mode = Cascade.SaveUpdate;
            if (relation.PropertyInfo.IsDefinedInChain<CascadeSettingsAttribute>())
            {
                // The presence check and the read both search the inheritance chain, so an
                // attribute that exists only on a base declaration is found as well.
                var s = relation.PropertyInfo.GetCustomAttributeInChain<CascadeSettingsAttribute>();
                mode =  s.Mode;
            }
            else if (relation is RelatedCollection)
            {
                RelatedCollection r = relation as RelatedCollection;
                if (r.RemoveMethod == RemoveFromListMethod.Delete)
                {
                    mode = Cascade.All;
                }
            }
            return mode;
        }

        /// <summary>
        /// A length of 0 means no explicit length. StoreLength takes precedence over Length, and
        /// string columns are capped at 8000; for example, 10000 becomes 8000. byte[] columns
        /// without a PersistedPropertyAttribute get int.MaxValue.
        /// </summary>
        private int GetLength(ValueItem relation, PersistedStateAttribute settings)
        {
            int length = 0;
            if (settings is PersistedPropertyAttribute)
            {
                PersistedPropertyAttribute s = settings as PersistedPropertyAttribute;
                int l = 0;
                if (s.StoreLength > 0)
                    l = s.StoreLength;
                else
                    l = s.Length;

                if (relation.ContentType == typeof(string) && l > 8000)
                    length = 8000;
                else
                    length = l;

            }
            else if (relation.Type == typeof(byte[]))
            {
                length = int.MaxValue;
            }
            return length;
        }

        private bool GetUnique(PersistedStateAttribute settings)
        {
            bool unique = false;
            if (settings is PersistedPropertyAttribute)
            {
                PersistedPropertyAttribute s = settings as PersistedPropertyAttribute;
                unique = s.Unique;
            }
            return unique;
        }

        /// <summary>
        /// NOT NULL is only applied on persistent parents, for Required properties that are not
        /// conditionally available, because such a property may legitimately stay empty.
        /// </summary>
        private bool GetRequired(ValueItem item)
        {
            return item.Parent.IsPersistent && item.PropertyInfo.IsDefinedInChain<RequiredAttribute>() && !item.PropertyInfo.IsDefinedInChain<ConditionalAvailabilityAttribute>();
        }
        #endregion

        /// <summary>
        /// Only root class mappings take a version element. A DateTime member becomes a timestamp,
        /// and any other type becomes a database-generated version.
        /// </summary>
        private void SetEntityVersion(IHibernateMappingElement element, ValueItem item)
        {
            object result = null;
            if (!(element is @class))
                return;

            @class ele = element as @class;
            if (item.ContentType == typeof(DateTime))
            {
                result = GetDateVersionProperty(item, item.PersistInformation as PersistedEntityVersionAttribute);
            }
            else
            {
                result = GetVersionProperty(item, item.PersistInformation as PersistedEntityVersionAttribute);
            }

            if (result!=null)
                ele.Item2 = result;
        }

        #region ValueItems
        private object GetValueItem(Mapping.Class entity, IHibernateMappingElement element, ValueItem item)
        {
            return GetValueItem(entity, element, item, null);
        }

        private void SetValueItems(Mapping.Class entity, IHibernateMappingElement element, IEnumerable<ValueItem> items)
        {
            foreach (var i in items)
            {
                object result = GetValueItem(entity, element, i);
                if (result != null)
                {
                    element.Items.Add(result);
                }
            }
        }

        /// <summary>
        /// Builds a bag of primitive values with a single element column named after the item.
        /// </summary>
        private object GetIBagPrimary(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings)
        {
            var list = CreateIBagMapping(rootEntity, item, settings, false);
            // Element childs.
            element e = new element();
            e.column = new column[1];
            e.column[0] = new column();
            e.column[0].name = GetColumnName(item.Name);
            e.type = GetClassString(item.ContentType);
            list.Item1 = e;

            return list;
        }

        #endregion

        /// <summary>
        /// Polymorphic reference to a non-persistent base. The Type column holds the table name of
        /// the persistent subtype, and the id column holds its Guid. Subtypes that are not
        /// persistent get no meta-value, so they cannot be stored.
        /// </summary>
        private manytoany GetManyToAnyMapping(ValueItem item, PersistedStateAttribute settings)
        {
            List<metavalue> metavalues = new List<metavalue>();
            List<column> columns = new List<column>();
            IRelatedMapping m = item as IRelatedMapping;

            foreach (Mapping.Class subType in m.Mapping.DerivedTypes)
            {
                if (subType.IsPersistent)
                {
                    metavalue value = new metavalue();
                    value.@class = subType.ContentType.AssemblyQualifiedName;
                    value.value = GetTableName(subType);
                    metavalues.Add(value);
                }
            }
            // columns
            column typeColumn = new column();
            typeColumn.name = String.Format("{0}Type", item.Name);
            columns.Add(typeColumn);
            column idColumn = new column();
            idColumn.name = item.Name;
            columns.Add(idColumn);

            manytoany mapping = new manytoany();
            mapping.idtype = typeof(Guid).FullName;
            mapping.metatype = typeof(string).FullName;
            mapping.metavalue = metavalues.ToArray();
            mapping.column = columns.ToArray();
            return mapping;
        }

        private any GetAnyMapping(Mapping.Class rootEntity, ValueItem item, PersistedStateAttribute settings)
        {
            List<metavalue> metavalues = new List<metavalue>();
            List<column> columns = new List<column>();
            IRelatedMapping m = item as IRelatedMapping;

            foreach (Mapping.Class subType in m.Mapping.DerivedTypes)
            {
                if (subType.IsPersistent)
                {
                    metavalue value = new metavalue();
                    value.@class = subType.ContentType.AssemblyQualifiedName;
                    value.value = GetTableName(subType);
                    metavalues.Add(value);
                }
            }
            // columns
            column typeColumn = new column();
            typeColumn.name = GetColumnName(string.Format("{0}Type", item.Name));
            // The type column needs room for any subtype's table name used as a meta-value, hence
            // the fixed nvarchar width.
            typeColumn.sqltype = "nvarchar(255)";
            columns.Add(typeColumn);
            column idColumn = new column();
            idColumn.name = GetColumnName(item.Name);
            columns.Add(idColumn);

            any mapping = new any();
            mapping.name = item.Name;
            mapping.idtype = typeof(Guid).FullName;
            mapping.metatype = typeof(string).FullName;
            mapping.metavalue = metavalues.ToArray();
            mapping.column = columns.ToArray();
            return mapping;
        }

        #region EntityVersion

        private timestamp GetDateVersionProperty(ValueItem item, PersistedEntityVersionAttribute settings)
        {
            timestamp p = new timestamp();
            p.name = item.Name;
            return p;
        }

        private version GetVersionProperty(ValueItem item, PersistedEntityVersionAttribute settings)
        {
            version p = new version();
            p.generated = versionGeneration.always;
            p.name = item.Name;
            p.type = item.Type.AssemblyQualifiedName;
            return p;
        }

        #endregion

        #region SetTableName

        /// <summary>
        /// The table name is the persisted name if one is given, otherwise the mapping name, always
        /// back-quoted so the dialect quotes it.
        /// </summary>
        private void SetTableName(Mapping.Class entityType, IHibernateTableMapping classElement)
        {

            if (entityType.IsPersistent)
            {
                PersistedStateAttribute s = entityType.PersistInformation;
                if (!String.IsNullOrEmpty(s.Name))
                {
                    classElement.table = GetColumnName(s.Name);
                }
            }
            if (String.IsNullOrEmpty(classElement.table))
            {
                classElement.table = GetColumnName(GetStoreName(entityType));
            }
        }

        /// <summary>
        /// Only root classes carry the id. Throws when there is no [Identifier] property.
        /// </summary>
        private void SetPrimaryKey(Mapping.Class entityType, IHibernateMappingElement classElement)
        {
            if (!entityType.HasIdentifier)
            {
                throw new Exception(String.Format("Mapping has no identifier. Cannot create storable type. Please add the attribute [Identifier] to the identifying property of the class '{0}' ", entityType));
            }
            SetPrimaryKey(classElement as @class, entityType.Identifier);
        }

        #endregion

        #region GetColumnName

        /// <summary>
        /// Back-quotes make the mapper quote the name in the dialect's own style, so reserved words
        /// and special characters work as identifiers.
        /// </summary>
        private string GetColumnName(string name)
        {
            return String.Format("`{0}`", name);
        }

        /// <summary>
        /// For example, prefix "Address" and name "City" give `Address_City`. An empty prefix gives
        /// `City`.
        /// </summary>
        private string GetColumnName(string prefix, string name)
        {
            if (String.IsNullOrEmpty(prefix))
            {
                return String.Format("`{0}`", name);
            }
            return String.Format("`{0}_{1}`", prefix, name);
        }
        private string GetSqlType(Type t)
        {
            if ((t == typeof(decimal)))
            {
                return "decimal(18,2)";
            }
            return null;
        }
        private string GetPropertyType(Type t)
        {
            if (t == typeof(DateTime) || t == typeof(DateTime?))
            {
                return typeof(UtcDateTimeType).AssemblyQualifiedName;
            }
            return t.AssemblyQualifiedName;
        }
        private string GetPropertyType(Type t, Type contentType)
        {
            if (contentType == typeof(DateTime))
            {
                return typeof(UtcDateTimeType).AssemblyQualifiedName;
            }
            return t.AssemblyQualifiedName;
        }

        /// <summary>
        /// Doubles the closing brackets so the name can sit inside [ ] in the raw SQL scripts.
        /// </summary>
        private static string EscapeSqlName(string name)
        {
            if (name == null)
                return name;
            return name.Replace("]", "]]");
        }
        #endregion

        #region GetProperty

        /// <summary>
        /// Maps a scalar property. The column name is the persisted name or the property name, with
        /// the component prefix when there is one. Searchable or default-sort properties get an
        /// index.
        /// </summary>
        private property GetProperty(Mapping.Class rootEntity, Property item, PersistedStateAttribute settings, string prefix)
        {
            Property p = item;
            int length = GetLength(item, settings);
            bool unique = GetUnique(settings);
            bool required = GetRequired(item);
            property hbm = new property();
            hbm.name = item.Name;
            hbm.unique = unique;
            hbm.notnull = required;
            hbm.formula = p.Formula;

            /* DataType correction for DateTime. */
            hbm.type1 = GetPropertyType(item.Type, item.ContentType);
            string columnName;
            if (!String.IsNullOrEmpty(settings.Name))
            {
                if (!String.IsNullOrEmpty(prefix))
                {
                    columnName = String.Format("{0}_{1}", prefix, settings.Name);
                }
                else
                {
                    columnName = settings.Name;
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(prefix))
                {
                    columnName = String.Format("{0}_{1}", prefix, item.Name);
                }
                else
                {
                    columnName = item.Name;
                }
            }

            if (item.IsSearchable || item.IsDefaultSortValue)
                hbm.index = GetIndexKeyName(prefix, rootEntity, item, null);

            string sqlType = GetSqlType(item.ContentType);
            // A column element is only needed to carry a length or an SQL type. Otherwise the
            // plain column attribute is enough.
            if (length > 0 || !String.IsNullOrEmpty(sqlType))
            {
                // Create column
                column c = new column();
                c.name = GetColumnName(columnName);
                if (length > 0)
                    c.length = length.ToString();
                if (!String.IsNullOrEmpty(sqlType))
                    c.sqltype = sqlType;
                // NHibernate 5 reads the index, unique and not-null of a column element from the
                // column itself, not from the property.
                c.index = hbm.index;
                c.unique = hbm.unique;
                c.notnull = hbm.notnull;
                hbm.column.Add(c);
            }
            else
                hbm.column1 = GetColumnName(columnName);

            // generated
            if (settings is PersistedGeneratedIdentifierAttribute)
            {
                PersistedGeneratedIdentifierAttribute s = settings as PersistedGeneratedIdentifierAttribute;
                int start = s.StartIndex;
                int seed = s.Seed;
                if (start < 1)
                    start = 1;
                if (seed < 1)
                    seed = 1;

                hbm.generated = propertyGeneration.insert;
                hbm.insertSpecified = true;
                hbm.insert = false;
                hbm.updateSpecified = true;
                hbm.update = false;
                // The unique index is created by the script below, so the mapper's own index on
                // this column is cleared to avoid a duplicate.
                hbm.index = null;
                databaseobject sql = new databaseobject();
                String sqlDataType = "INT";
                if (item.ContentType == typeof(Int64))
                    sqlDataType = "BIGINT";
                if (IsMySqlDialect)
                {
                    AddMySqlIdentity(sql, GetTableName(item.Parent), columnName, sqlDataType, start, GetIndexKeyName(prefix, rootEntity, item, null));
                }
                else
                {
                    sql.create.AddCommand(string.Format("ALTER TABLE [{0}] DROP COLUMN [{1}]", EscapeSqlName(GetTableName(item.Parent)), EscapeSqlName(columnName)));
                    // For example, start 1, seed 1 on an Int64 column gives ADD [Col] BIGINT IDENTITY
                    // (1, 1).
                    sql.create.AddCommand(string.Format("ALTER TABLE [{0}] ADD [{1}] {4} IDENTITY ({2}, {3})", EscapeSqlName(GetTableName(item.Parent)), EscapeSqlName(columnName), start, seed, sqlDataType));
                    if (s.Clustered)
                    {
                        sql.create.AddCommand(string.Format("CREATE UNIQUE CLUSTERED INDEX [{2}] ON [{0}]([{1}]);", EscapeSqlName(GetTableName(item.Parent)), EscapeSqlName(columnName), EscapeSqlName(GetIndexKeyName(prefix, rootEntity, item, null))));
                    }
                    else
                    {
                        sql.create.AddCommand(string.Format("CREATE UNIQUE INDEX [{2}] ON [{0}]([{1}]);", EscapeSqlName(GetTableName(item.Parent)), EscapeSqlName(columnName), EscapeSqlName(GetIndexKeyName(prefix, rootEntity, item, null))));
                    }
                }
                _scripts.Add(sql);
            }
            else if (settings is PersistedPropertyAttribute)
            {
                PersistedPropertyAttribute s = settings as PersistedPropertyAttribute;
                // Read-only properties are loaded but never written by the mapper.
                if (s.ReadOnly)
                {
                    hbm.generated = propertyGeneration.never;
                    hbm.insertSpecified = true;
                    hbm.insert = false;
                    hbm.updateSpecified = true;
                    hbm.update = false;
                }
            }

            return hbm;
        }

        #endregion

        #region SetValueItem

        #region IList

        /// <summary>
        /// Picks the list element kind. Many-to-many is used for collection-to-collection or self
        /// links and for persistent targets, one-to-many for a back-reference property, a composite
        /// element for non-persistent value types, and many-to-any for non-persistent polymorphic
        /// targets.
        /// </summary>
        private list GetListRelation(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings)
        {
            list hbm = null;
            if (item.IsPersistent)
            {
                if (item.IsRelated)
                {
                    if (item.RelatedProperty is RelatedCollection)
                    {
                        hbm = GetListToMany(rootEntity, item, settings);
                    }
                    else
                    {
                        if (item.Mapping.IsPersistent)
                        {
                            hbm = GetListToOne(rootEntity, item, settings);
                        }
                        else
                        {
                            hbm = GetComponentList(rootEntity, item, settings);
                        }
                    }
                }
                else
                {
                    if (item.Parent.ContentType == item.ContentType)
                    {
                        hbm = GetListToMany(rootEntity, item, settings);
                        // Unrelated many-to-many lists need their own link table named
                        // Parent_Item.
                        hbm.table = GetTableName(item);
                    }
                    else
                    {
                        if (item.Mapping.IsPersistent)
                        {
                            hbm = GetListToMany(rootEntity, item, settings);
                            hbm.table = GetTableName(item);
                        }
                        else
                        {
                            hbm = GetComponentList(rootEntity, item, settings);
                        }
                    }
                }
            }
            else
            {
                hbm = GetListToAny(rootEntity, item, settings);
            }
            return hbm;
        }
        #endregion

        #region ISet

        /// <summary>
        /// Same decision as for lists. Sets cannot hold component elements, so a non-persistent
        /// value type throws.
        /// </summary>
        private set GetISetRelation(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings)
        {
            set hbm = null;
            if (item.IsPersistent)
            {
                if (item.IsRelated)
                {
                    if (item.RelatedProperty is RelatedCollection)
                    {
                        hbm = GetISetToMany(rootEntity, item, settings, item is RelatedInverseLinkedList);
                    }
                    else
                    {
                        if (item.Mapping.IsPersistent)
                        {
                            hbm = GetISetToOne(rootEntity, item, settings, item is RelatedInverseLinkedList);
                        }
                        else
                        {
                            throw new NotImplementedException();
                        }
                    }
                }
                else
                {
                    if (item.Parent.ContentType == item.ContentType)
                    {
                        hbm = GetISetToMany(rootEntity, item, settings, item is RelatedInverseLinkedList);
                        hbm.table = GetTableName(item);
                    }
                    else
                    {
                        if (item.Mapping.IsPersistent)
                        {
                            hbm = GetISetToMany(rootEntity, item, settings, item is RelatedInverseLinkedList);
                            hbm.table = GetTableName(item);
                        }
                        else
                        {
                            throw new NotImplementedException();
                        }
                    }
                }
            }
            else
            {
                hbm = GetISetToAny(rootEntity, item, settings, item is RelatedInverseLinkedList);
            }
            return hbm;
        }
        #endregion

        #region IBag

        /// <summary>
        /// Same decision as for lists. Bags cannot hold component elements, so a non-persistent
        /// value type throws.
        /// </summary>
        private bag GetIBagRelation(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings)
        {
            bag hbm = null;
            if (item.IsPersistent)
            {
                if (item.IsRelated)
                {
                    if (item.RelatedProperty is RelatedCollection)
                    {
                        hbm = GetIBagToMany(rootEntity, item, settings, item is RelatedInverseLinkedList);
                    }
                    else
                    {
                        if (item.Mapping.IsPersistent)
                        {
                            hbm = GetIBagToOne(rootEntity, item, settings, item is RelatedInverseLinkedList);
                        }
                        else
                        {
                            throw new NotImplementedException();
                        }
                    }
                }
                else
                {
                    if (item.Parent.ContentType == item.ContentType)
                    {
                        hbm = GetIBagToMany(rootEntity, item, settings, item is RelatedInverseLinkedList);
                        hbm.table = GetTableName(item);
                    }
                    else
                    {
                        if (item.Mapping.IsPersistent)
                        {
                            hbm = GetIBagToMany(rootEntity, item, settings, item is RelatedInverseLinkedList);
                            hbm.table = GetTableName(item);
                        }
                        else
                        {
                            throw new NotImplementedException();
                        }
                    }
                }
            }
            else
            {
                hbm = GetIBagToAny(rootEntity,  item, settings, item is RelatedInverseLinkedList);
            }
            return hbm;
        }
        #endregion

        #region Map
        private object GetDictionaryMapping(Mapping.Class rootEntity, IHibernateMappingElement element, RelatedDictionary item)
        {
            return GetIDictionaryRelation(item, item.PersistInformation);
        }
        #endregion

        #region Collection

        /// <summary>
        /// Inverse linked lists are always bags. Sortable collections become indexed lists, set
        /// types become sets, and anything else becomes a bag. Returns null for an unknown
        /// collection kind, and the caller then adds nothing.
        /// </summary>
        private object GetCollectionMapping(Mapping.Class rootEntity, IHibernateMappingElement element, RelatedCollectionBase item)
        {
            if (item is RelatedInverseLinkedList)
            {
                return GetIBagRelation(rootEntity,  item as RelatedCollection, item.PersistInformation);
            }
            else if (item is RelatedCollection)
            {
                RelatedCollection c = (item as RelatedCollection);
                if (item.IsSortable)
                {
                    return GetListRelation(rootEntity, item as RelatedCollection, item.PersistInformation);
                }
                else if (item.Type.IsSet())
                {
                    return GetISetRelation(rootEntity,  item as RelatedCollection, item.PersistInformation);
                }
                else
                {
                    return GetIBagRelation(rootEntity, item as RelatedCollection, item.PersistInformation);
                }
            }
            else if (item is PrimaryRelatedCollection)
            {
                if (item.IsSortable)
                {
                    return GetListToPrimary(rootEntity, item as PrimaryRelatedCollection, item.PersistInformation);
                }
                else
                {
                    return GetIBagToPrimary(rootEntity, item as PrimaryRelatedCollection, item.PersistInformation);
                }
            }
            return null;
        }
        #endregion

        #region Property
        private object GetPropertyMapping(Mapping.Class rootEntity, IHibernateMappingElement element, Property item, string prefix)
        {
            return GetProperty(rootEntity, item, item.PersistInformation, prefix);
        }
        #endregion

        #region RelatedItem

        private object GetRelatedItemMapping(Mapping.Class rootEntity, IHibernateMappingElement element, ValueItem item)
        {
            return GetRelatedItemMapping(rootEntity, element, item, null);
        }

        /// <summary>
        /// Entity targets become many-to-one when they are persistent and any when they are not.
        /// Non-entity targets become components.
        /// </summary>
        private object GetRelatedItemMapping(Mapping.Class rootEntity, IHibernateMappingElement element, ValueItem item, string prefix)
        {
            object result = null;
            IRelatedMapping relation = item as IRelatedMapping;
            if (relation.Mapping.IsEntityType)
            {
                if (relation.Mapping.IsPersistent)
                {
                    result = GetManyToOne(rootEntity, element, item, item.PersistInformation, prefix);
                }
                else
                {
                    result = GetAnyMapping(rootEntity, item, item.PersistInformation);
                }
            }
            else
            {
                result = GetComponentMapping(rootEntity, item, _pattern);
            }

            return result;
        }
        #endregion

        #endregion

        #region IRelatedMapping

        /// <summary>
        /// Maps the type on demand. Already-known types are left alone.
        /// </summary>
        private void EnsurePersistent(Type t)
        {
            if (!IsPersistent(t))
            {
                AddType(t);
            }
        }

        /// <summary>
        /// Name pattern: IDX[_prefix][_RootTable]_Table#Item[_OtherTable#Other]. The root table is
        /// added when the item is inherited, so the same item mapped into several subclass tables
        /// gets distinct names. For example, "IDX_Order#Number".
        /// </summary>
        string GetIndexKeyName(string prefix, Mapping.Class rootClass, ValueItem item, ValueItem other)
        {
            string itemPart;
            string namePrefix;
            if (!String.IsNullOrEmpty(prefix))
            {
                namePrefix = String.Format("IDX_{0}", prefix);
            }
            else
            {
                namePrefix = "IDX";
            }

            if (rootClass != item.Parent)
            {
                namePrefix = String.Format("{0}_{1}", namePrefix, GetTableName(rootClass));
            }

            string itemTable = GetTableName(item.Parent);
            if (other != null)
            {
                string otherTable = GetTableName(other.Parent);

                itemPart = String.Format("{0}#{1}_{2}#{3}", itemTable, item.Name, otherTable, other.Name);
            }
            else
            {
                itemPart = String.Format("{0}#{1}", itemTable, item.Name);
            }
            return GetConstraintName(String.Format("{0}_{1}", namePrefix, itemPart));
        }

        /// <summary>
        /// Same scheme as GetIndexKeyName with FK. For example,
        /// "FK_Many2One_Order#Customer_Customer#Orders".
        /// </summary>
        string GetForeignKeyName(string prefix, Mapping.Class rootClass, ValueItem item, ValueItem other)
        {
            string itemPart;
            string namePrefix;
            if (!String.IsNullOrEmpty(prefix))
            {
                namePrefix = String.Format("FK_{0}", prefix);
            }
            else
            {
                namePrefix = "FK";
            }

            if (rootClass != item.Parent)
            {
                namePrefix = String.Format("{0}_{1}", namePrefix, GetTableName(rootClass));
            }

            string itemTable = GetTableName(item.Parent);
            if (other != null)
            {
                string otherTable = GetTableName(other.Parent);

                itemPart = String.Format("{0}#{1}_{2}#{3}", itemTable, item.Name, otherTable, other.Name);
            }
            else
            {
                itemPart = String.Format("{0}#{1}", itemTable, item.Name);
            }
            return GetConstraintName(String.Format("{0}_{1}", namePrefix, itemPart));
        }

        /// <summary>
        /// A self-related property becomes a one-to-one that is added to the element directly, and
        /// null is returned so the caller does not add it a second time. An inverse single
        /// reference returns a one-to-one by property-ref. Everything else is a many-to-one column.
        /// </summary>
        private object GetManyToOne(Mapping.Class rootEntity, IHibernateMappingElement element, ValueItem item, PersistedStateAttribute settings, string prefix)
        {
            if (item.RelatedProperty == item)
            {
                onetoone result = new onetoone();
                result.name = item.Name;
                result.@class = GetClassString(item.ContentType);
                result.propertyref = item.RelatedProperty.Name;
                result.foreignkey = GetForeignKeyName("One2One", rootEntity, item, item.RelatedProperty);
                element.Items.Add(result);
                return null;
            }
            else if ((!(item.RelatedProperty is RelatedCollection)) && item.PropertyInfo.IsDefinedInChain<InverseRelatedPropertyAttribute>())
            {
                onetoone result = new onetoone();
                result.name = item.Name;
                result.@class = GetClassString(item.ContentType);
                result.propertyref = item.RelatedProperty.Name;
                result.foreignkey = GetForeignKeyName("One2One", rootEntity, item, item.RelatedProperty);
                return result;
            }
            else
            {
                manytoone hbm = new manytoone();
                hbm.name = item.Name;
                hbm.column1 = GetColumnName(prefix, item.Name);
                hbm.lazy = GetlazyMode(item, settings);
                hbm.lazySpecified = true;
                hbm.fetch = GetFetchMode(item, settings);
                hbm.fetchSpecified = true;
                hbm.cascade = GetCascadeMode(item, settings);
                hbm.cascadeSpecified = true;
                hbm.unique = false;
                hbm.@class = GetClassString(item.ContentType);
                hbm.foreignkey = GetForeignKeyName("Many2One", rootEntity, item, item.RelatedProperty);
                return hbm;
            }
        }

        /// <summary>
        /// Gives "Namespace.Type, AssemblyName", with version, culture and key removed, so the
        /// mapping does not depend on the assembly version.
        /// </summary>
        private string GetClassString(Type t)
        {
            return String.Format("{0}, {1}", t.FullName, t.Assembly.FullName.Substring(0, t.Assembly.FullName.IndexOf(',')));
        }

        private string GetColumnName(ValueItem item)
        {
            return item.Name;
        }
        #region List

        /// <summary>
        /// Component list: kept in its own Parent_Item table and loaded eagerly, since composite
        /// elements have no identity to proxy.
        /// </summary>
        private list GetComponentList(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings)
        {
            // Create list.
            list hbm = CreateListMapping(rootEntity, item, settings, false);
            hbm.lazy = false;
            hbm.lazySpecified = true;
            hbm.table = GetTableName(item);
            // Element childs.
            compositeelement e = new compositeelement();
            e.@class = item.ContentType.AssemblyQualifiedName;
            e.Items = new List();
            IEnumerable<ValueItem> items = GetStorableItems(item.Mapping, _pattern);
            SetValueItems(item.Mapping, e, items);
            hbm.Item1 = e;

            return hbm;
        }

        /// <summary>
        /// One-to-many has no link table. The key sits in the child's table, and a missing child
        /// row is ignored rather than raising an error.
        /// </summary>
        private list GetListToOne(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings)
        {
            list hbm = CreateListMapping(rootEntity, item, settings, false);
            hbm.table = null;
            onetomany c = new onetomany();
            c.notfound = notFoundMode.ignore;
            c.notfoundSpecified = true;
            c.@class = GetClassString(item.ContentType);
            hbm.Item1 = c;
            return hbm;
        }

        /// <summary>
        /// Primitive list in the table Parent_Item, with the columns ID, Index and Value. DateTime
        /// values are stored as UtcDateTime.
        /// </summary>
        private list GetListToPrimary(Mapping.Class rootEntity, PrimaryRelatedCollection item, PersistedStateAttribute settings)
        {
            list hbm = new list();
            hbm.name = item.Name;
            hbm.table = string.Format("{0}_{1}", item.Parent.Name, item.Name);
            hbm.key = new key();
            hbm.key.column1 = GetColumnName("ID");
            hbm.index = new index();
            hbm.index.column1 = GetColumnName("Index");
            element e = new element();
            e.column1 = GetColumnName("Value");
            e.type = GetPropertyType(item.ContentType);
            hbm.Item1 = e;

            return hbm;
        }

        private list GetListToMany(Mapping.Class rootClass, RelatedCollection item, PersistedStateAttribute settings)
        {
            list hbm = CreateListMapping(rootClass, item, settings, false);
            manytomany many = new manytomany();
            many.column = new column[1];
            many.column[0] = new column();
            many.lazy = GetRestrictedlazyMode(item, settings);
            many.lazySpecified = true;
            many.column[0].name = GetColumnName(item.Name);
            many.@class = GetClassString(item.ContentType);

            if (item.IsRelated)
            {
                many.foreignkey = GetForeignKeyName("", rootClass, item.RelatedProperty, item);
            }
            // notfound
            many.notfound = notFoundMode.ignore;
            many.notfoundSpecified = true;
            hbm.Item1 = many;
            return hbm;
        }

        private list GetListToAny(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings)
        {
            List<metavalue> metavalues = new List<metavalue>();
            List<column> columns = new List<column>();

            foreach (Mapping.Class subType in item.Mapping.DerivedTypes)
            {
                if (subType.IsPersistent)
                {
                    metavalue value = new metavalue();
                    value.@class = subType.ContentType.AssemblyQualifiedName;
                    value.value = GetTableName(subType);
                    metavalues.Add(value);
                }
            }
            // columns
            column typeColumn = new column();
            typeColumn.name = GetColumnName(string.Format("{0}Type", item.Mapping.Name));
            columns.Add(typeColumn);
            column idColumn = new column();
            idColumn.name = GetColumnName(item.Mapping.Name);
            columns.Add(idColumn);
            // Create list.
            list hbm = CreateListMapping(rootEntity, item, settings, false);
            // For example, parent "Order" with mapping "Item" gives the table Order2Item.
            hbm.table = string.Format("{0}2{1}", item.Parent.Name, item.Mapping.Name);
            manytoany many = new manytoany();
            many.idtype = typeof(Guid).FullName;
            many.metatype = typeof(string).FullName;
            many.column = columns.ToArray();
            many.metavalue = metavalues.ToArray();
            hbm.Item1 = many;

            return hbm;
        }

        #endregion

        #region ISet
        private set GetISetToMany(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings, bool inverse)
        {
            set hbm = CreateISetMapping(rootEntity, item, settings, inverse);
            // Element childs.
            manytomany many = new manytomany();
            many.column = new column[1];
            many.column[0] = new column();
            many.column[0].name = GetColumnName(item.Name);
            many.@class = GetClassString(item.ContentType);
            many.lazy = GetRestrictedlazyMode(item, settings);
            many.lazySpecified = true;

            if (item.IsRelated)
            {
                many.foreignkey = GetForeignKeyName("", rootEntity, item.RelatedProperty, item);
            }

            hbm.Item1 = many;
            return hbm;
        }

        private set GetISetToAny(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings, bool inverse)
        {
            List<metavalue> metavalues = new List<metavalue>();
            List<column> columns = new List<column>();

            foreach (Mapping.Class subType in item.Mapping.DerivedTypes)
            {
                if (subType.IsPersistent)
                {
                    metavalue value = new metavalue();
                    value.@class = subType.ContentType.AssemblyQualifiedName;
                    value.value = GetTableName(subType);
                    metavalues.Add(value);
                }
            }
            // columns
            column typeColumn = new column();
            typeColumn.name = GetColumnName(string.Format("{0}Type", item.Name));
            columns.Add(typeColumn);
            column idColumn = new column();
            idColumn.name = GetColumnName(item.Name);
            columns.Add(idColumn);
            // Create list.
            set hbm = CreateISetMapping(rootEntity, item, settings, inverse);
            manytoany many = new manytoany();
            many.idtype = typeof(Guid).FullName;
            many.metatype = typeof(string).FullName;
            many.column = columns.ToArray();
            many.metavalue = metavalues.ToArray();
            hbm.Item1 = many;

            return hbm;
        }

        private set GetISetToOne(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings, bool inverse)
        {
            set hbm = CreateISetMapping(rootEntity, item, settings, inverse);
            hbm.table = null;
            onetomany c = new onetomany();
            c.@class = GetClassString(item.ContentType);

            hbm.Item1 = c;
            return hbm;
        }
        #endregion

        #region IBag

        private bag GetIBagToPrimary(Mapping.Class rootEntity, PrimaryRelatedCollection item, PersistedStateAttribute settings)
        {
            bag hbm = new bag();
            hbm.name = item.Name;
            hbm.table = string.Format("{0}_{1}", item.Parent.Name, item.Name);
            hbm.key = new key();
            hbm.key.column1 = GetColumnName("ID");
            element c = new element();
            c.column1 = GetColumnName("Value");
            c.type = item.ContentType.AssemblyQualifiedName;
            hbm.Item1 = c;

            return hbm;
        }

        private bag GetIBagToAny(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings, bool inverse)
        {
            List<metavalue> metavalues = new List<metavalue>();
            List<column> columns = new List<column>();

            foreach (Mapping.Class subType in item.Mapping.DerivedTypes)
            {
                if (subType.IsPersistent)
                {
                    metavalue value = new metavalue();
                    value.@class = subType.ContentType.AssemblyQualifiedName;
                    value.value = GetTableName(subType);
                    metavalues.Add(value);
                }
            }
            // columns
            column typeColumn = new column();
            typeColumn.name = GetColumnName(string.Format("{0}Type", item.Name));
            columns.Add(typeColumn);
            column idColumn = new column();
            idColumn.name = GetColumnName(item.Name);
            columns.Add(idColumn);
            // Create bag
            bag hbm = CreateIBagMapping(rootEntity, item, settings, inverse);
            manytoany many = new manytoany();
            many.idtype = typeof(Guid).FullName;
            many.metatype = typeof(string).FullName;
            many.column = columns.ToArray();
            many.metavalue = metavalues.ToArray();
            hbm.Item1 = many;
            return hbm;
        }

        private bag GetIBagToMany(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings, bool inverse)
        {
            bag hbm = CreateIBagMapping(rootEntity, item, settings, inverse);
            manytomany many = new manytomany();
            many.column = new column[1];
            many.column[0] = new column();
            many.column[0].name = GetColumnName(item.Name);
            many.@class = GetClassString(item.ContentType);
            many.lazy = GetRestrictedlazyMode(item, settings);
            many.lazySpecified = true;
            if (item.IsRelated)
            {
                many.foreignkey = GetForeignKeyName("", rootEntity, item.RelatedProperty, item);
            }

            hbm.Item1 = many;
            return hbm;
        }

        private bag GetIBagToOne(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings, bool inverse)
        {
            bag hbm = CreateIBagMapping(rootEntity, item, settings, inverse);
            hbm.table = null;
            onetomany c = new onetomany();
            c.@class = GetClassString(item.ContentType);
            hbm.Item1 = c;
            return hbm;
        }

        #endregion

        #region Create IList

        /// <summary>
        /// Shared list setup: optional cache, cascade, lazy loading, and a key and index column. A
        /// link table is only set here for related items; callers set or clear it for the other
        /// cases.
        /// </summary>
        private list CreateListMapping(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings, bool inverse)
        {
            list hbm = new list();
            if (TELRARA.Application.Configuration.EntityStore.Adapter.Cache)
            {
                hbm.CacheSettings = new cacheType();
                SetCacheMode(hbm.CacheSettings);
            }
            Mapping.Class entity = item.Parent;
            hbm.name = item.Name;

            string idColumn = GetIDColumnName(item);

            if (item.IsRelated)
            {
                hbm.table = GetTableName(item);
            }
            hbm.cascade = GetCascadeMode(item, settings);
            hbm.cascadeSpecified = true;
            hbm.lazy = true;
            hbm.lazySpecified = true;
            hbm.key = new key();
            hbm.key.column1 = idColumn;
            hbm.key.foreignkey = GetForeignKeyName("", rootEntity, item, item.RelatedProperty);
            hbm.index = new index();
            hbm.index.column1 = GetIndexColumnName(item);
            hbm.inverse = inverse;

            return hbm;
        }

        /// <summary>
        /// For a related item the key column is the related property's name, and for any other item
        /// it is the parent's persisted name or its mapping name.
        /// </summary>
        private string GetIDColumnName(RelatedCollection item)
        {
            if (item.IsRelated)
            {
                #region Me->Me
                string parentClass = null;
                if (item.RelatedProperty.Parent.IsPersistent)
                {
                    var s = item.RelatedProperty.Parent.PersistInformation;
                    if (!String.IsNullOrEmpty(s.Name))
                    {
                        parentClass = s.Name;
                    }
                }
                if (parentClass == null)
                {
                    parentClass = item.RelatedProperty.Name;
                }
                return GetColumnName(item.RelatedProperty.Name);
                #endregion
            }
            else
            {
                #region ME
                string parentClass = null;
                if (item.Parent.IsPersistent)
                {
                    var s = item.Parent.PersistInformation;
                    if (!String.IsNullOrEmpty(s.Name))
                    {
                        parentClass = s.Name;
                    }
                }
                if (parentClass == null)
                {
                    parentClass = item.Parent.Name;
                }
                return GetColumnName(parentClass);
                #endregion
            }
        }

        /// <summary>
        /// The index column is "&lt;name&gt;Index", where name is the back-reference property when
        /// the other side is single-valued, and otherwise the parent's persisted name or its
        /// mapping name. For example, OrderIndex.
        /// </summary>
        private string GetIndexColumnName(RelatedCollection item)
        {
            string name = null;
            if (item.IsRelated && (!(item.RelatedProperty is RelatedCollection)))
            {
                name = item.RelatedProperty.Name;
            }
            else
            {
                if (item.Parent.IsPersistent)
                {
                    var s = item.Parent.PersistInformation;
                    if (!String.IsNullOrEmpty(s.Name))
                    {
                        name = s.Name;
                    }
                }
                if (name == null)
                {
                    name = item.Parent.Name;
                }
            }
            return GetColumnName(String.Format("{0}Index", name));
        }
        #endregion

        #region Create ISet
        private set CreateISetMapping(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings, bool inverse)
        {
            set hbm = new set();
            if (TELRARA.Application.Configuration.EntityStore.Adapter.Cache)
            {
                hbm.CacheSettings = new cacheType();
                SetCacheMode(hbm.CacheSettings);
            }
            hbm.name = item.Name;
            string idColumn = GetIDColumnName(item);

            if (item.IsRelated)
            {
                hbm.table = GetTableName(item);
            }
            hbm.cascade = GetCascadeMode(item, settings);
            hbm.cascadeSpecified = true;
            hbm.lazy = GetlazyMode(item, settings) == laziness.proxy;
            hbm.lazySpecified = true;
            hbm.key = new key();
            hbm.key.column1 = idColumn;
            hbm.key.foreignkey = GetForeignKeyName("", rootEntity, item, item.RelatedProperty);
            hbm.inverse = inverse;
            return hbm;
        }
        #endregion

        #region Create IDictionary

        /// <summary>
        /// Map stored in a Parent_Item table with the columns Key and Value. Primitive keys and
        /// values are stored inline, and others reference entities. String values are given length
        /// 8000.
        /// </summary>
        private map GetIDictionaryRelation(RelatedDictionary item, PersistedStateAttribute settings)
        {
            map hbm = new map();
            hbm.name = item.Name;
            hbm.key = new key();
            hbm.key.column1 = GetColumnName(item.Parent.Name);
            hbm.table = GetTableName(item);

            if (item.KeyContentType.IsPrimary())
            {
                index c = new index();
                c.column1 = GetColumnName("Key");
                c.type = GetPropertyType(item.KeyType, item.KeyContentType);
                hbm.Item1 = c;
            }
            else
            {
                indexmanytomany c = new indexmanytomany();
                c.column1 = GetColumnName("Key");
                c.@class = item.KeyContentType.AssemblyQualifiedName;
                hbm.Item1 = c;
            }
            if (item.ValueContentType.IsPrimary())
            {
                element e = new element();
                e.column1 = GetColumnName("Value");
                e.type = GetPropertyType(item.ValueType, item.ValueContentType);
                if (item.ValueContentType == typeof(string))
                {
                    e.length = "8000";
                }
                hbm.Item2 = e;
            }
            else
            {
                manytomany e = new manytomany();
                e.@class = item.ContentType.AssemblyQualifiedName;
                e.column1 = GetColumnName("Value");
                hbm.Item2 = e;
            }
            return hbm;
        }
        #endregion

        #region Create IBag

        /// <summary>
        /// Shared bag setup. When the related side's mapping is not persistent, the key column is
        /// named after the related property for an inverse bag and after the item itself otherwise.
        /// </summary>
        private bag CreateIBagMapping(Mapping.Class rootEntity, RelatedCollection item, PersistedStateAttribute settings, bool inverse)
        {
            bag hbm = new bag();
            if (TELRARA.Application.Configuration.EntityStore.Adapter.Cache)
            {
                hbm.CacheSettings = new cacheType();
                SetCacheMode(hbm.CacheSettings);
            }
            hbm.name = item.Name;
            string idColumn;
            if (item.RelatedProperty != null && item.RelatedProperty is IRelatedMapping)
            {
                IRelatedMapping r = item.RelatedProperty as IRelatedMapping;
                if (!r.Mapping.IsPersistent)
                {
                    if (inverse)
                    {
                        idColumn = GetColumnName(item.RelatedProperty.Name);
                    }
                    else
                    {
                    idColumn = GetColumnName(item.Name);
                }
                }
                else
                    idColumn = GetIDColumnName(item);
            }
            else
                idColumn = GetIDColumnName(item);

            if (item.IsRelated)
            {
                hbm.table = GetTableName(item);
            }
            hbm.cascade = GetCascadeMode(item, settings);
            hbm.cascadeSpecified = true;
            hbm.lazy = GetlazyMode(item, settings) == laziness.proxy;
            hbm.lazySpecified = true;
            hbm.key = new key();
            hbm.key.column1 = idColumn;
            hbm.key.foreignkey = GetForeignKeyName("", rootEntity, item, item.RelatedProperty);
            hbm.inverse = inverse;
            return hbm;
        }

        #endregion 

        #endregion

        /// <summary>
        /// The persisted name if one is given, otherwise the mapping name with back-quotes replaced
        /// by "_". Generic names such as List`1 would otherwise clash with identifier quoting.
        /// </summary>
        internal static string GetTableName(Mapping.Class clazz)
        {
            if (clazz.IsPersistent)
            {
                PersistedStateAttribute s = clazz.PersistInformation;
                if (!String.IsNullOrEmpty(s.Name))
                {
                    return s.Name;
                }
            }
            return GetStoreName(clazz).Replace("`", "_");
        }

        /// <summary>
        /// Link table "Table_Item". An inverse linked list takes the owning side's table and
        /// property, so both ends name the same table.
        /// </summary>
        private string GetTableName(RelatedCollectionBase item)
        {
            string part1 = null;
            string part2 = null;
            if (item is RelatedInverseLinkedList)
            {
                part1 = GetTableName(item.RelatedProperty.Parent);
                part2 = item.RelatedProperty.Name;
            }
            else
            {
                part1 = GetTableName(item.Parent);
                part2 = item.Name;
            }
            string result = String.Format("{0}_{1}", part1, part2);

            return GetColumnName(result);
        }

        /// <summary>
        /// The id is a guid generated by the mapper. The column name is the persisted name if there
        /// is one, then the identifier attribute's name, then the parent's name.
        /// </summary>
        private void SetPrimaryKey(@class classElement, Mapping.IdentifierProperty identifier)
        {
            CALRIBEX.TELRARA.Model.Attribute.IdentifierAttribute s = identifier.PropertyInfo.GetCustomAttributeInChain<CALRIBEX.TELRARA.Model.Attribute.IdentifierAttribute>();
            id p = new id();
            p.generator = new generator();
            p.generator.@class = "guid";
            p.name = identifier.Name;
            p.column = new List<column>();
            column c = new column();
            p.column.Add(c);
            string tablename = GetTableName(identifier.Parent);

            c.index = GetIndexKeyName("", identifier.Parent, identifier, null);

            // The identifier attribute's name is read without a null check, so the identifier
            // property has to carry IdentifierAttribute somewhere in its chain. It is also used
            // unquoted, unlike the later choices.
            if (!String.IsNullOrEmpty(s.Name))
            {
                c.name = s.Name;
            }
            if (identifier.IsPersistent)
            {
                PersistedStateAttribute stateInfo = identifier.PersistInformation;
                if (stateInfo!=null)
                    if (!String.IsNullOrEmpty(stateInfo.Name))
                    {
                        c.name = GetColumnName(stateInfo.Name);
                    }
            }
            if (String.IsNullOrEmpty(c.name))
            {
                c.name = GetColumnName(identifier.Parent.Name);
            }
            classElement.Item1 = p;
        }
    }
}
