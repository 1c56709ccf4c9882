using CALRIBEX.TELRARA.Model.StateSynchronizer;
using System;

namespace CALRIBEX.TELRARA.Workflow
{
    /// <summary>
    /// Event payload carrying the state synchronizer during workflow processing.
    /// </summary>
    public class PackageEventArgs : EventArgs
    {
        /// <summary>
        /// Settable by handlers, so the item seen later may differ.
        /// </summary>
        public IStateSynchronizer Item
        {
            get;
            set;
        }
    }
}
