using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Mapping
{
    /// <summary>
    /// The registered model types and their mappings. Modules register their types here (through
    /// Model.Module); a mapping is built once per type from its attributes.
    /// </summary>
    public static class MappingStore
    {
        private static readonly ConcurrentDictionary<Type, Class> _mappings = new ConcurrentDictionary<Type, Class>();
        private static readonly List<Type> _types = new List<Type>();
        private static readonly object _lock = new object();

        /// <summary>
        /// Adds a type to the model; registering it again changes nothing.
        /// </summary>
        internal static void Register(Type type)
        {
            lock (_lock)
            {
                if (!_types.Contains(type))
                {
                    _types.Add(type);
                }
            }
        }

        /// <summary>
        /// Empties the model (a new start registers the modules again).
        /// </summary>
        internal static void Clear()
        {
            lock (_lock)
            {
                _types.Clear();
            }
        }

        internal static IEnumerable<Type> Types
        {
            get
            {
                lock (_lock)
                {
                    return _types.ToList();
                }
            }
        }

        public static Model GetModel()
        {
            return new Model(Types.Select(GetMapping).ToList());
        }

        public static Class GetMapping(Type type)
        {
            return _mappings.GetOrAdd(type, t => new Class(t));
        }

        /// <summary>
        /// The assemblies that hold the registered persistent types.
        /// </summary>
        public static IEnumerable<Assembly> GetAssemblies()
        {
            return Types.Where(t => t.IsDefined(typeof(PersistedEntityAttribute), false)).Select(t => t.Assembly).Distinct().ToList();
        }
    }

    /// <summary>
    /// The mappings of the registered types.
    /// </summary>
    public class Model
    {
        internal Model(IEnumerable<Class> mappings)
        {
            Mappings = mappings;
        }

        public IEnumerable<Class> Mappings { get; private set; }
    }

    public static class MappingExtensions
    {
        public static Class GetMapping(this Type type)
        {
            return MappingStore.GetMapping(type);
        }
    }

    /// <summary>
    /// Decides which members of a mapping are stored.
    /// </summary>
    public interface IPersistentPattern
    {
        IEnumerable<ValueItem> GetItems(Class mapping);
    }

    /// <summary>
    /// Stores the members that carry a [PersistedState] attribute (or one derived from it).
    /// </summary>
    public class PersistStateAttributePattern : IPersistentPattern
    {
        public IEnumerable<ValueItem> GetItems(Class mapping)
        {
            return mapping.AllItems().Where(i => i.PersistInformation != null);
        }
    }

    public class MappingException : TELRARAException
    {
        public MappingException(string message)
            : base(message)
        {
        }
    }
}
