namespace CALRIBEX.TELRARA.Adapter.NHibernate.Linq
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Linq.Expressions;
    using global::NHibernate.Hql.Ast;
    using global::NHibernate.Linq;
    using global::NHibernate.Linq.Functions;
    using global::NHibernate.Linq.Visitors;

    internal class RandomMethodGenerator : BaseHqlGeneratorForMethod
    {
        public RandomMethodGenerator()
        {
            // Matches the Random extension overload taking an object and a long; only the second
            // argument reaches the generated SQL.
            SupportedMethods = new[]
            {
                ReflectionHelper.GetMethodDefinition(() => LinqModelExtensions.Random(null, 0L)),
            };
        }

        public override HqlTreeNode BuildHql(MethodInfo method, Expression targetObject, ReadOnlyCollection<Expression> arguments, HqlTreeBuilder treeBuilder, IHqlExpressionVisitor visitor)
        {
            // The first argument is ignored; the long is passed to the database rand function as
            // its seed.
            var l = visitor.Visit(arguments[1]).AsExpression();

            return treeBuilder.MethodCall("rand", l);
        }
    }
}
