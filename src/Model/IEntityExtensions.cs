using System;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Extension forms of EntityHelper.Save and EntityStore.GetStoreType, so both can be called
    /// directly on any IEntity.
    /// </summary>
    public static class IEntityExtensions
    {
        /// <summary>
        /// EntityHelper.Save(entity).
        /// </summary>
        public static void Save(this IEntity entity)
        {
            EntityHelper.Save(entity);
        }

        /// <summary>
        /// EntityStore.GetStoreType(entity).
        /// </summary>
        public static Type GetStoreType(this IEntity entity)
        {
            return EntityStore.GetStoreType(entity);
        }
    }
}
