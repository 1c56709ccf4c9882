namespace CALRIBEX.TELRARA.Adapter.Hibernate
{
    public class NHibernateStorageAdapterInitializer:IApplicationInitializer
    {
        #region IApplicationInitializer Members

        public void Initialize()
        {
            // Builds the shared session factory at application start rather than on the first
            // session request.
            NHibernateStorageAdapter.Initialize();
        }

        #endregion
    }
}
