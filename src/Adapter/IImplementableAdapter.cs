namespace CALRIBEX.TELRARA.Adapter
{
    /// <summary>
    /// A storage adapter that can create (implement) and upgrade the schema of its store.
    /// </summary>
    public interface IImplementableAdapter
    {
        /// <summary>
        /// Creates the schema of every mapped type in the store the connection string names and
        /// stores the connection string; with purge the store is emptied first.
        /// </summary>
        void Implement(string connectionString, bool purge);

        /// <summary>
        /// Brings the schema of the configured store up to the current mapping.
        /// </summary>
        void Update();

        /// <summary>
        /// True when a connection string is stored and its store exists.
        /// </summary>
        bool IsConfigured { get; }

        StoreInformation GetStoreInformation();
    }
}
