namespace CALRIBEX.TELRARA.Adapter.NHibernate.Linq
{
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Linq.Expressions;
    using global::NHibernate.Hql.Ast;
    using global::NHibernate.Linq;
    using global::NHibernate.Linq.Functions;
    using global::NHibernate.Linq.Visitors;

    /// <summary>
    /// Translates object.GetType() in a LINQ query into the HQL ".class" property of the visited
    /// target, so entity type checks run in the database instead of in memory.
    /// </summary>
    public class GetTypeMethodGenerator : BaseHqlGeneratorForMethod
    {
        public GetTypeMethodGenerator()
        {
            SupportedMethods = new[]
            {
                ReflectionHelper.GetMethodDefinition<object>(x => x.GetType()),
            };
        }

        public override HqlTreeNode BuildHql(MethodInfo method, Expression targetObject, ReadOnlyCollection<Expression> arguments, HqlTreeBuilder treeBuilder, IHqlExpressionVisitor visitor)
        {
            return treeBuilder
                .Dot(visitor.Visit(targetObject).AsExpression(), treeBuilder.Class())
                .AsExpression();
        }
    }
}
