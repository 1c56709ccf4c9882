using System;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Saves and deletes entities in the current unit of work of the entity store. Save and
    /// Delete are written on the next EntityStore.Flush; the eager forms write at once (and end
    /// the unit of work, with everything it held).
    /// </summary>
    public static partial class EntityHelper
    {
        /// <summary>
        /// Inserts a new entity or updates a stored one.
        /// </summary>
        public static void Save(IEntity entity)
        {
            EntityStore.Adapter.Save(entity);
        }

        public static void SaveEager(IEntity entity)
        {
            Eagerly(adapter => adapter.Save(entity));
        }

        public static void Delete(IEntity entity)
        {
            EntityStore.Adapter.Delete(entity);
        }

        public static void DeleteEager(IEntity entity)
        {
            Eagerly(adapter => adapter.Delete(entity));
        }

        /// <summary>
        /// Writes at once: the write, then the flush of the current unit of work. Inside the
        /// notifications of another store call that unit is being written and can't be flushed, so
        /// the write gets a unit of work of its own, flushed at once.
        /// </summary>
        private static void Eagerly(Action<Adapter.IAdapter> write)
        {
            if (!EntityStore.IsNotifying)
            {
                write(EntityStore.Adapter);
                EntityStore.Flush();
                return;
            }
            using (var adapter = EntityStore.CreateAdapter())
            {
                write(adapter);
                adapter.Flush();
            }
        }

        /// <summary>
        /// Marks the entity as changed now (LastSavedDate) and saves it, e.g. after its files
        /// changed.
        /// </summary>
        public static void Touch(IEntity entity)
        {
            entity.LastSavedDate = DateTime.Now;
            Save(entity);
        }
    }
}
