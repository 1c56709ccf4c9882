namespace CALRIBEX.TELRARA.Model.CMS
{
    /// <summary>
    /// An entity that visits the site: it sends site messages and has page views.
    /// </summary>
    public interface ISiteVisitor : IEntity, INavigatable
    {
    }
}
