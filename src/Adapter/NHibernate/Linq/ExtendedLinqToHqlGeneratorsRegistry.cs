namespace CALRIBEX.TELRARA.Adapter.NHibernate.Linq
{
    using System.Linq.Expressions;
    using global::NHibernate.Hql.Ast;
    using global::NHibernate.Linq;
    using global::NHibernate.Linq.Functions;
    using global::NHibernate.Linq.Visitors;
    using CALRIBEX.TELRARA.Model.GIS;

    /// <summary>
    /// Registry to plug into the NHibernate configuration so the custom generators above are known
    /// to LINQ translation.
    /// </summary>
    public class ExtendedLinqToHqlGeneratorsRegistry : DefaultLinqToHqlGeneratorsRegistry
    {
        public ExtendedLinqToHqlGeneratorsRegistry()
            : base()
        {
            // Merge adds each generator's supported members on top of the default set, so built-in
            // translations stay available.
            this.Merge(new CoordinatePropertyGenerator());
            this.Merge(new DistanceMethodGenerator());
            this.Merge(new NewGuidMethodGenerator());
            this.Merge(new RandomMethodGenerator());
            this.Merge(new GetTypeMethodGenerator());
        }
    }
}
