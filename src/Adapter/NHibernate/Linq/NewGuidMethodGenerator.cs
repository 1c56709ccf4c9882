namespace CALRIBEX.TELRARA.Adapter.NHibernate.Linq
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Linq.Expressions;
    using global::NHibernate.Dialect;
    using global::NHibernate.Engine;
    using global::NHibernate.Hql.Ast;
    using global::NHibernate.Linq;
    using global::NHibernate.Linq.Functions;
    using global::NHibernate.Linq.Visitors;

    /// <summary>
    /// Replaces the NewID extension with the database newid function, so each row gets its own
    /// value when evaluated server side.
    /// </summary>
    internal class NewGuidMethodGenerator : BaseHqlGeneratorForMethod
    {
        public NewGuidMethodGenerator()
        {
            SupportedMethods = new[]
            {
                ReflectionHelper.GetMethodDefinition(() => LinqModelExtensions.NewID(null)),
            };
        }

        public override HqlTreeNode BuildHql(MethodInfo method, Expression targetObject, ReadOnlyCollection<Expression> arguments, HqlTreeBuilder treeBuilder, IHqlExpressionVisitor visitor)
        {
            // No arguments are visited, so whatever was passed to NewID never reaches the query.
            // MariaDB's uuid() is time-based and would sort rows in the order they are read, so
            // there each row gets a random number instead.
            if (((ISessionFactoryImplementor)visitor.SessionFactory).Dialect is MySQLDialect)
            {
                return treeBuilder.MethodCall("rand");
            }
            return treeBuilder.MethodCall("newid");
        }
    }
}
