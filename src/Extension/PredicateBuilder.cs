using System;
using System.Linq;
using System.Linq.Expressions;

namespace CALRIBEX.TELRARA.Extension
{
    /// <summary>
    /// Combines expression-tree predicates so filters can be built up step by step and still be
    /// translated by a LINQ provider.
    /// </summary>
    public static class PredicateBuilder
    {
        /// <summary>
        /// Neutral starting point for a chain of And calls; start from False for a chain of Or
        /// calls.
        /// </summary>
        public static Expression<Func<T, Boolean>> True<T>() { return f => true; }
        public static Expression<Func<T, Boolean>> False<T>() { return f => false; }

        /// <summary>
        /// The second predicate is invoked with the first one's parameters, so both test the same
        /// element. The result keeps expr1's parameter list.
        /// </summary>
        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
        {
            var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
            return Expression.Lambda<Func<T, bool>>(Expression.OrElse(expr1.Body, invokedExpr), expr1.Parameters);
        }

        /// <summary>
        /// Same shape as Or, but joined with AndAlso, so expr2 is only evaluated when expr1 is
        /// true.
        /// </summary>
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
        {
            var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(expr1.Body, invokedExpr), expr1.Parameters);
        }

    }
}
