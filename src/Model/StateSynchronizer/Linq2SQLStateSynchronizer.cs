using System;

namespace CALRIBEX.TELRARA.Model.StateSynchronizer
{
    public abstract class Linq2SQLStateSynchronizer<T> : StateSynchronizer
        where T : System.Data.Linq.DataContext
    {
        /// <summary>
        /// T needs a public parameterless constructor; each synchronizer owns one data context for
        /// its lifetime.
        /// </summary>
        protected Linq2SQLStateSynchronizer()
            : base()
        {
            this.DataContext = Activator.CreateInstance<T>();
        }

        protected T DataContext { get; private set; }
    }
}
