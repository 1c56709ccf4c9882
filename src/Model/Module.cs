using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model.Validator;
using CALRIBEX.TELRARA.Module;
using CALRIBEX.TELRARA.Security.Claim;
using CALRIBEX.TELRARA.Workflow;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Base of the modules: Initialize registers the module's types, claims, listeners, sorters,
    /// translations, environments and processes with the application mapping it is applied to.
    /// </summary>
    public abstract class Module : IModule
    {
        private ApplicationMappingConfiguration _owner;
        private readonly List<Type> _types = new List<Type>();

        public void Apply(ApplicationMappingConfiguration owner)
        {
            _owner = owner;
            Initialize();
        }

        protected abstract void Initialize();

        /// <summary>
        /// Checks that every persistent type this module registered can be stored (it has an
        /// identifier); static classes hold no instances and are skipped. Modules add their own
        /// checks and call this base.
        /// </summary>
        public virtual void Validate(ModelValidationResult result)
        {
            foreach (var mapping in _types.Select(t => t.GetMapping()))
            {
                if (mapping.IsPersistent && !mapping.IsStatic && !mapping.HasIdentifier)
                {
                    result.AddError(String.Format("The persistent type '{0}' has no identifier.", mapping.Type.FullName));
                }
            }
        }

        protected void RegisterType<T>()
        {
            RegisterType(typeof(T));
        }

        protected void RegisterType(Type type)
        {
            _types.Add(type);
            _owner.RegisterType(type);
        }

        protected void RegisterModule<T>() where T : IModule
        {
            _owner.Modules.RegisterModule<T>();
        }

        protected void RegisterClaim<T>() where T : IClaim
        {
            _owner.Security.RegisterClaim<T>();
        }

        /// <summary>
        /// T is a resource class (ModelTranslation) whose strings label the model.
        /// </summary>
        protected void RegisterTitleTranslation<T>()
        {
            _owner.RegisterTitleTranslation(typeof(T));
        }

        /// <summary>
        /// A static extension class whose methods extend the model.
        /// </summary>
        protected void RegisterVirtualEntity(Type type)
        {
            _owner.RegisterVirtualEntity(type);
        }

        protected void RegisterEntityEventListener<T>() where T : IEntityEventListener, new()
        {
            _owner.RegisterEntityEventListener(new T());
        }

        protected void RegisterModelSorter<T>() where T : ModelSorter, new()
        {
            _owner.RegisterModelSorter(new T());
        }

        /// <summary>
        /// A filtered view on T, listed under module (and parentModule) in the navigation.
        /// </summary>
        protected void RegisterVirtualEnvironment<T>(string name, string module, string parentModule, string iconUrl, string filter, bool overrideBaseQuery)
        {
            _owner.RegisterVirtualEnvironment(new NavigationStructureItem()
            {
                Name = name,
                Type = typeof(T),
                ModuleName = module,
                SubModuleName = parentModule,
                Artwork = iconUrl,
                QueryString = filter
            });
        }

        /// <summary>
        /// The modules under which new items of T can be inserted.
        /// </summary>
        protected void RegisterInsertPath<T>(params string[] modules)
        {
            _owner.RegisterInsertPath(typeof(T), modules);
        }

        protected void RegisterPackage<T>() where T : IPackage
        {
            _owner.RegisterPackage(typeof(T));
        }

        /// <summary>
        /// Runs the package every intervalMinutes minutes.
        /// </summary>
        protected void RegisterProcess<T>(int intervalMinutes) where T : IPackage
        {
            _owner.RegisterProcess(new ProcessRegistration() { Type = typeof(T), IntervalMinutes = intervalMinutes });
        }

        /// <summary>
        /// Runs the package once a day at hour:minute.
        /// </summary>
        protected void RegisterProcess<T>(int hour, int minute) where T : IPackage
        {
            _owner.RegisterProcess(new ProcessRegistration() { Type = typeof(T), Hour = hour, Minute = minute });
        }

        /// <summary>
        /// A package that runs when the store is implemented.
        /// </summary>
        protected void RegisterImplementScript<T>() where T : IPackage
        {
            _owner.RegisterImplementScript(typeof(T));
        }
    }
}
