namespace CALRIBEX.TELRARA.Adapter.NHibernate.Linq
{
    using System.Reflection;
    using System.Linq.Expressions;
    using global::NHibernate.Hql.Ast;
    using global::NHibernate.Linq;
    using global::NHibernate.Linq.Functions;
    using global::NHibernate.Linq.Visitors;
    using CALRIBEX.TELRARA.Model.GIS;

    /// <summary>
    /// Rewrites Coordinate.IsEmpty into a comparison on the mapped radian columns, because the
    /// property itself has no column to query.
    /// </summary>
    internal class CoordinatePropertyGenerator : BaseHqlGeneratorForProperty
    {
        private static MemberInfo _isEmpty;

        static CoordinatePropertyGenerator()
        {
            _isEmpty = ReflectionHelper.GetProperty<Coordinate, bool>(x => x.IsEmpty);
        }

        public CoordinatePropertyGenerator()
        {
            SupportedProperties = new[]
            {
                _isEmpty,
            };
        }

        public override HqlTreeNode BuildHql(MemberInfo member, Expression expression, HqlTreeBuilder treeBuilder, IHqlExpressionVisitor visitor)
        {
            var isEmpty = GetIsEmptyExpression(treeBuilder, expression);

            return visitor.Visit(isEmpty).AsExpression();
        }

        /// <summary>
        /// The result is an expression tree rather than HQL, so the visitor translates the columns
        /// and comparisons like ordinary query code.
        /// </summary>
        private Expression GetIsEmptyExpression(HqlTreeBuilder treeBuilder, Expression property)
        {
            var lat = Expression.Property(property, "LatitudeRadiant");
            var lon = Expression.Property(property, "LongitudeRadiant");

            // Comparing against zero is done as double so the expression types match the radian
            // properties; mismatched types would make Expression throw.
            var rightConstant = Expression.Constant(0d, typeof (double));

            var latExp = Expression.Equal(lat, rightConstant);
            var lonExp = Expression.Equal(lon, rightConstant);

            // True only when both latitude and longitude are zero, as Coordinate.IsEmpty is in
            // memory: (0, 0) gives true and (0.9, 0.08) gives false.
            return Expression.AndAlso(latExp, lonExp);
        }
    }
}
