using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Module;
using CALRIBEX.TELRARA.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System;

namespace CALRIBEX.TELRARA.Mapping
{
    /// <summary>
    /// Keeps the modules registered for one application configuration, at most one instance per
    /// concrete type.
    /// </summary>
    public class ModuleMapping
    {
        private List<IModule> _modules = new List<IModule>();
        private ApplicationMappingConfiguration _owner;

        public ModuleMapping(ApplicationMappingConfiguration owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// All loaded modules
        /// </summary>
        public IEnumerable<IModule> ActiveModules
        {
            get { return _modules.AsReadOnly(); }
        }

        /// <summary>
        /// Determine if a module has been registered
        /// </summary>
        public bool IsRegistered(Type type)
        {
            // Only the exact runtime type matches, so a subclass of a registered module still
            // counts as new.
            return _modules.Where(i => i.GetType() == type).Count() > 0;
        }

        public IEnumerable<IModule> Modules
        {
            get
            {
                return _modules.AsReadOnly();
            }
        }

        /// <summary>
        /// Register modules based on assembly attributes
        /// </summary>
        /// <param name="assembly"></param>
        public void RegisterModules(Assembly assembly)
        {
            // Attributes are handled in the order reflection returns them, and already registered
            // types are skipped.
            var requirements = assembly.GetCustomAttributes<RequiredModuleAttribute>(true);
            foreach(var req in requirements)
            {
                RegisterModule(req.Type);
            }
        }

        /// <summary>
        /// Register a module by type
        /// </summary>
        public void RegisterModule(Type type)
        {
            if (!IsRegistered(type))
            {
                // Activator needs a public parameterless constructor and throws if the type does
                // not implement IModule.
                var module = (IModule)Activator.CreateInstance(type);
                // Added before Apply, so a module that registers its own type again from Apply is
                // skipped rather than recursing.
                _modules.Add(module);
                module.Apply(_owner);
            }
        }

        /// <summary>
        /// Register a module 
        /// </summary>
        public void RegisterModule<T>() where T:IModule
        {
            RegisterModule(typeof(T));
        }
    }
}
