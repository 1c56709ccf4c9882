namespace CALRIBEX.TELRARA.Adapter.NHibernate.Linq
{
    using System;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Linq.Expressions;
    using global::NHibernate.Hql.Ast;
    using global::NHibernate.Linq;
    using global::NHibernate.Linq.Functions;
    using global::NHibernate.Linq.Visitors;
    using CALRIBEX.TELRARA.Model.GIS;

    /// <summary>
    /// Translates the two Coordinate distance methods into a great-circle formula evaluated by the
    /// database, returning kilometres since R is 6371.
    /// </summary>
    internal class DistanceMethodGenerator : BaseHqlGeneratorForMethod
    {
        private static MethodInfo _distanceByDegrees;
        private static MethodInfo _distanceByRadiants;

        static DistanceMethodGenerator()
        {
            _distanceByDegrees = ReflectionHelper.GetMethodDefinition<Coordinate>(x => x.GetDistanceFromDegree(0d, 0d));
            _distanceByRadiants = ReflectionHelper.GetMethodDefinition<Coordinate>(x => x.GetDistanceFromRadiants(0d, 0d));
        }

        public DistanceMethodGenerator()
        {
            SupportedMethods = new[]
            {
                _distanceByDegrees,
                _distanceByRadiants,
            };
        }

        public override HqlTreeNode BuildHql(MethodInfo method, Expression targetObject, ReadOnlyCollection<Expression> arguments, HqlTreeBuilder treeBuilder, IHqlExpressionVisitor visitor)
        {
            // Target must be a member access on a mapped coordinate; anything else gives null and
            // fails when properties are read from it.
            var coordProperty = targetObject as MemberExpression;

            Expression expression;
            // Method identity is compared against the cached definitions, so both must be
            // registered in SupportedMethods above for this to match.
            if (method == _distanceByDegrees)
            {
                // Arguments are expected as constants; a computed argument becomes null here and
                // the tree build fails.
                expression = GetExpressionFromDegree(treeBuilder, coordProperty, arguments[0] as ConstantExpression, arguments[1] as ConstantExpression);
            }
            else if(method == _distanceByRadiants)
            {
                expression = GetExpressionFromRadiants(treeBuilder, coordProperty, arguments[0] as ConstantExpression, arguments[1] as ConstantExpression);
            }
            else
            {
                throw new NotImplementedException();
            }

            return visitor.Visit(expression).AsExpression();
        }

        private Expression GetExpressionFromRadiants(HqlTreeBuilder treeBuilder, MemberExpression property, Expression toLat, Expression toLon)
        {
            //acos(sin(lat1) * sin(lat2) + cos(lat1) * cos(lat2) * cos (lon2 - lon1)) * R

            var lat = Expression.Property(property, "LatitudeRadiant");
            var lon = Expression.Property(property, "LongitudeRadiant");
            // Earth radius in kilometres; scaling the angle by it gives the arc length, e.g. an
            // angle of 0.01 rad yields 63.71.
            var R = Expression.Constant(Coordinate.EARTH_RADIUS, typeof (double));
            // Rounding to 15 decimals keeps floating error from pushing the cosine sum just above
            // 1, where acos would be undefined for identical points.
            var decimalPrecision = Expression.Constant(15);
            var cosMethod = ReflectionHelper.GetMethodDefinition(() => Math.Cos(0d));
            var sinMethod = ReflectionHelper.GetMethodDefinition(() => Math.Sin(0d));
            var arcosMethod = ReflectionHelper.GetMethodDefinition(() => Math.Acos(0d));
            var roundMethod = ReflectionHelper.GetMethodDefinition(() => Math.Round(0d, 0));

            // The expanded form cos·cos·cos·cos + cos·sin·cos·sin + sin·sin equals
            // cos(lat1)cos(lat2)cos(lon2-lon1) + sin·sin, avoiding a subtraction inside the
            // cosine.
            var expr =
                Expression.Add(Expression.Add(
                    Expression.Multiply(Expression.Multiply(Expression.Multiply(Expression.Call(cosMethod, lat), Expression.Call(cosMethod, toLat)), Expression.Call(cosMethod, lon)), Expression.Call(cosMethod, toLon)),
                    Expression.Multiply(Expression.Multiply(Expression.Multiply(Expression.Call(cosMethod, lat), Expression.Call(sinMethod, lon)), Expression.Call(cosMethod, toLat)), Expression.Call(sinMethod, toLon))),
                    Expression.Multiply(Expression.Call(sinMethod, lat), Expression.Call(sinMethod, toLat)));

            //acos(sin(lat1) * sin(lat2) + cos(lat1) * cos(lat2) * cos (lon2 - lon1))
            var call = Expression.Call(arcosMethod, Expression.Call(roundMethod, expr, decimalPrecision));

            //acos(sin(lat1) * sin(lat2) + cos(lat1) * cos(lat2) * cos (lon2 - lon1)) * R
            return Expression.Multiply(R, call);
        }

        /// <summary>
        /// Same formula as the radian version, but the target latitude and longitude arrive in
        /// degrees and are converted first.
        /// </summary>
        private Expression GetExpressionFromDegree(HqlTreeBuilder treeBuilder, MemberExpression property, Expression toLatExpression, Expression toLonExpression)
        {
            //acos(sin(lat1) * sin(lat2) + cos(lat1) * cos(lat2) * cos (lon2 - lon1)) * R

            var lat = Expression.Property(property, "LatitudeRadiant");
            var lon = Expression.Property(property, "LongitudeRadiant");
            var R = Expression.Constant(Coordinate.EARTH_RADIUS, typeof (double));
            var decimalPrecision = Expression.Constant(15);
            var constant = Expression.Constant(Math.PI);

            // Degrees to radians: 90 * PI / 180 = 1.5708; the stored coordinate columns are
            // already in radians.
            var toLat = Expression.Divide(Expression.Multiply(toLatExpression, constant), Expression.Constant(180.0, typeof(double)));
            var toLon = Expression.Divide(Expression.Multiply(toLonExpression, constant), Expression.Constant(180.0, typeof(double)));

            //Method Info
            var cosMethod = ReflectionHelper.GetMethodDefinition(() => Math.Cos(0d));
            var sinMethod = ReflectionHelper.GetMethodDefinition(() => Math.Sin(0d));
            var arcosMethod = ReflectionHelper.GetMethodDefinition(() => Math.Acos(0d));
            var roundMethod = ReflectionHelper.GetMethodDefinition(() => Math.Round(0d, 0));

            var expr =
                Expression.Add(Expression.Add(
                    Expression.Multiply(Expression.Multiply(Expression.Multiply(Expression.Call(cosMethod, lat), Expression.Call(cosMethod, toLat)), Expression.Call(cosMethod, lon)), Expression.Call(cosMethod, toLon)),
                    Expression.Multiply(Expression.Multiply(Expression.Multiply(Expression.Call(cosMethod, lat), Expression.Call(sinMethod, lon)), Expression.Call(cosMethod, toLat)), Expression.Call(sinMethod, toLon))),
                    Expression.Multiply(Expression.Call(sinMethod, lat), Expression.Call(sinMethod, toLat)));

            //acos(sin(lat1) * sin(lat2) + cos(lat1) * cos(lat2) * cos (lon2 - lon1))
            var call = Expression.Call(arcosMethod, Expression.Call(roundMethod, expr, decimalPrecision));

            //acos(sin(lat1) * sin(lat2) + cos(lat1) * cos(lat2) * cos (lon2 - lon1)) * R
            return Expression.Multiply(R, call);
        }
    }
}
