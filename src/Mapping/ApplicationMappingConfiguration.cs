/*
 * Collects what an application's modules register while its mapping is built. The constructor
 * clears the shared MappingStore, so a new configuration starts from no types, and types
 * registered afterwards go to that store. Title translations, listeners, sorters, processes and
 * the other registrations stay in lists held by this instance. RegisterModules first registers the
 * modules each assembly requires, then validates every module and throws all gathered errors at
 * once. ApiMapping keeps the socket API types by name and creates a fresh instance on each lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Validator;

namespace CALRIBEX.TELRARA.Mapping
{
    /// <summary>
    /// The mapping of one application: its modules, security mapping and socket APIs
    /// (Application.Current.Mapping), and what the modules registered for the model store.
    /// A new configuration starts an empty model.
    /// </summary>
    public class ApplicationMappingConfiguration
    {
        private readonly List<ResourceManager> _titleTranslations = new List<ResourceManager>();
        private readonly List<Type> _virtualEntities = new List<Type>();
        private readonly List<IEntityEventListener> _eventListeners = new List<IEntityEventListener>();
        private readonly List<ModelSorter> _sorters = new List<ModelSorter>();
        private readonly List<NavigationStructureItem> _virtualEnvironments = new List<NavigationStructureItem>();
        private readonly Dictionary<Type, string[]> _insertPaths = new Dictionary<Type, string[]>();
        private readonly List<ProcessRegistration> _processes = new List<ProcessRegistration>();
        private readonly List<Type> _packages = new List<Type>();
        private readonly List<Type> _implementScripts = new List<Type>();

        public ApplicationMappingConfiguration()
        {
            // MappingStore is static, so this discards types from any earlier configuration; it
            // runs before the module mapping is built, so types that modules register afterwards
            // are kept.
            MappingStore.Clear();
            Modules = new ModuleMapping(this);
            Security = new SecurityMapping();
            API = new ApiMapping();
        }

        public ModuleMapping Modules { get; private set; }

        public SecurityMapping Security { get; private set; }

        public ApiMapping API { get; private set; }

        /// <summary>
        /// Registers the modules that the assemblies require ([assembly: RequiredModule]), then
        /// runs every module's Validate. A module may throw ModuleValidationException; errors the
        /// modules add to the result are thrown together as one.
        /// </summary>
        public void RegisterModules(IEnumerable<Assembly> assemblies)
        {
            // Every assembly's modules are registered before any module validates, so Validate
            // sees modules required by later assemblies too.
            foreach (var assembly in assemblies)
            {
                Modules.RegisterModules(assembly);
            }
            var result = new ModelValidationResult();
            // ToList iterates a snapshot, so changes to the module list during validation do not
            // break the loop.
            foreach (var module in Modules.Modules.ToList())
            {
                module.Validate(result);
            }
            // Errors from all modules are gathered first and thrown once; two errors become a
            // two-line message joined with Environment.NewLine.
            if (!result.IsValid)
            {
                throw new ModuleValidationException(String.Join(Environment.NewLine, result.Errors));
            }
        }

        public void RegisterType(Type type)
        {
            MappingStore.Register(type);
        }

        public void RegisterTitleTranslation(Type resourceType)
        {
            // The lookup includes non-public statics because generated resource classes expose
            // ResourceManager as an internal static property; a type without it leaves property
            // null and the next line throws NullReferenceException.
            var property = resourceType.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            _titleTranslations.Add((ResourceManager)property.GetValue(null, null));
        }

        public void RegisterVirtualEntity(Type type)
        {
            // A repeated type is kept once in the list, but MappingStore.Register is still called
            // on every call.
            if (!_virtualEntities.Contains(type))
            {
                _virtualEntities.Add(type);
            }
            MappingStore.Register(type);
        }

        public void RegisterEntityEventListener(IEntityEventListener listener)
        {
            _eventListeners.Add(listener);
        }

        public void RegisterModelSorter(ModelSorter sorter)
        {
            _sorters.Add(sorter);
        }

        public void RegisterVirtualEnvironment(NavigationStructureItem item)
        {
            _virtualEnvironments.Add(item);
        }

        public void RegisterInsertPath(Type type, string[] modules)
        {
            // A later registration for the same type replaces the earlier modules array.
            _insertPaths[type] = modules;
        }

        public void RegisterProcess(ProcessRegistration process)
        {
            _processes.Add(process);
        }

        public void RegisterPackage(Type type)
        {
            // Repeated types are ignored, so each package appears once, in first-registration
            // order.
            if (!_packages.Contains(type))
            {
                _packages.Add(type);
            }
        }

        public void RegisterImplementScript(Type type)
        {
            if (!_implementScripts.Contains(type))
            {
                _implementScripts.Add(type);
            }
        }

        public IEnumerable<ResourceManager> TitleTranslations
        {
            get { return _titleTranslations.AsReadOnly(); }
        }

        public IEnumerable<Type> VirtualEntities
        {
            get { return _virtualEntities.AsReadOnly(); }
        }

        public IEnumerable<IEntityEventListener> EventListeners
        {
            get { return _eventListeners.AsReadOnly(); }
        }

        public IEnumerable<ModelSorter> Sorters
        {
            get { return _sorters.AsReadOnly(); }
        }

        public IEnumerable<NavigationStructureItem> VirtualEnvironments
        {
            get { return _virtualEnvironments.AsReadOnly(); }
        }

        public IReadOnlyDictionary<Type, string[]> InsertPaths
        {
            // The dictionary itself is returned, not a read-only wrapper like the other
            // collections.
            get { return _insertPaths; }
        }

        public IEnumerable<ProcessRegistration> Processes
        {
            get { return _processes.AsReadOnly(); }
        }

        public IEnumerable<Type> Packages
        {
            get { return _packages.AsReadOnly(); }
        }

        public IEnumerable<Type> ImplementScripts
        {
            get { return _implementScripts.AsReadOnly(); }
        }
    }

    /// <summary>
    /// A package that runs on a schedule: every IntervalMinutes minutes, or (with IntervalMinutes
    /// 0) once a day at Hour:Minute.
    /// </summary>
    public class ProcessRegistration
    {
        public Type Type { get; set; }

        public int IntervalMinutes { get; set; }

        public int Hour { get; set; }

        public int Minute { get; set; }

        /// <summary>
        /// Null until the process has run.
        /// </summary>
        public DateTime? LastRunDate { get; set; }
    }

    /// <summary>
    /// The APIs served over the socket channel, by name, and the entity store formats that the
    /// endpoints serve.
    /// </summary>
    public class ApiMapping
    {
        /// <summary>
        /// Names compare case-insensitively, so "Chat" and "chat" are one entry; registering a name
        /// again replaces its type.
        /// </summary>
        private readonly Dictionary<string, Type> _socketApis = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _anonymous = new List<string>();
        private readonly List<API.EntityStoreFormat> _entityStoreFormats = new List<API.EntityStoreFormat>();

        public void RegisterEntityStoreFormat(API.EntityStoreFormat format)
        {
            _entityStoreFormats.Add(format);
        }

        /// <summary>
        /// The format of that name; null when there is none.
        /// </summary>
        public API.EntityStoreFormat GetEntityStoreFormat(string name)
        {
            // Names compare case-sensitively here, unlike the socket API names; when two formats
            // share a name, the first registered wins.
            return _entityStoreFormats.FirstOrDefault(f => f.Name == name);
        }

        public IEnumerable<API.EntityStoreFormat> EntityStoreFormats
        {
            get { return _entityStoreFormats.AsReadOnly(); }
        }

        public void RegisterSocketApi<T>(string name, bool isAnonymous)
        {
            _socketApis[name] = typeof(T);
            if (isAnonymous)
            {
                // Stored lowercased in a plain list, which is why SocketIsAnonymous lowercases its
                // argument too; a name once marked anonymous stays marked even if registered again
                // with isAnonymous false.
                _anonymous.Add(name.ToLowerInvariant());
            }
        }

        public bool SocketIsAnonymous(string name)
        {
            // A null name is never anonymous, and a name never registered as a socket API is not
            // anonymous either.
            return name != null && _anonymous.Contains(name.ToLowerInvariant());
        }

        /// <summary>
        /// A new instance of the API registered under the name; null when there is none.
        /// </summary>
        public object GetSocketApi(string name)
        {
            Type type;
            if (name == null || !_socketApis.TryGetValue(name, out type))
            {
                return null;
            }
            // A new instance per call through the parameterless constructor; a registered type
            // without one throws MissingMethodException here.
            return Activator.CreateInstance(type);
        }
    }
}
