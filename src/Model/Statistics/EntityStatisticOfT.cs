using System;

namespace CALRIBEX.TELRARA.Model.Statistics
{
    /// <summary>
    /// Typed variant that derives the entity type from T instead of taking it as an argument.
    /// </summary>
    public abstract class EntityStatistic<T> : EntityStatistic where T : IEntity
    {
        public EntityStatistic(string name)
            : base(name, typeof(T))
        {
        }
        /// <summary>
        /// Hides the base property rather than overriding it, so callers typed as the base class
        /// read the value set in the base constructor, which is also typeof(T).
        /// </summary>
        public Type EntityType
        {
            get { return typeof(T); }
        }
    }
}
