using System;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Workflow;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.StateSynchronizer
{
    public abstract class StateSynchronizer : IStateSynchronizer
    {
        /// <summary>
        /// Order: applying hook, SetState, flush, applied hook. Entities are flushed only when
        /// SetState succeeds.
        /// </summary>
        public void Apply()
        {
            this.OnStateApplying();
            try
            {
                this.SetState();
            }
            catch (Exception ex)
            {
                this.TraceCritical(ex);
                // Rolls back before the message and rethrow, so no part of the imported state is
                // flushed.
                EntityStore.Rollback();
                Console.Clear();
                Console.WriteLine("A rollback occured. State was not imported.\r\nReason: {0}", ex.Message);
                throw ex;
            }
            Console.WriteLine("Flushing entities to data store.");
            EntityStore.Flush();
            Console.WriteLine("Flush complete.");
            this.OnStateApplied();
        }

        /// <summary>
        /// Subclasses put their entity changes here; Apply does the flush.
        /// </summary>
        protected abstract void SetState();

        public override string ToString()
        {
            return this.GetTitle();
        }

        public virtual string Description
        {
            get { return "The default TELRARA StoreState provider"; }
        }

        protected virtual void OnStateApplied() { }

        protected virtual void OnStateApplying() { }
    }
}
