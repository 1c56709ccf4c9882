namespace CALRIBEX.TELRARA.Adapter.Hibernate.HbmModel
{
    /// <summary>
    /// A mapping element that owns a table: class and joined-subclass.
    /// </summary>
    public interface IHibernateTableMapping
    {
        string table { get; set; }
    }
}
