/*
 * Turns a lambda or member-access expression into reflection data or a dotted path, and reads a
 * value from an object by that path. Each method first removes one unary wrapper such as a Convert
 * and goes into a lambda's body; any other expression shape throws.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using CALRIBEX.TELRARA.Model;

namespace System.Linq.Expressions
{
    public static class ExpressionExtensions
    {
        /// <summary>
        /// Returns the called method for a call and the last accessed member for a member access,
        /// so i =&gt; i.Address.City yields City.
        /// </summary>
        public static MemberInfo GetMemberInfo(this Expression expr)
        {
            if (expr is UnaryExpression)
            {
                expr = ((UnaryExpression)expr).Operand;
            }

            if (expr is MethodCallExpression)
            {
                return ((MethodCallExpression)expr).Method;
            }
            if (expr is MemberExpression)
            {
                return ((MemberExpression)expr).Member;
            }
            if (expr is LambdaExpression)
            {
                return GetMemberInfo(((LambdaExpression)expr).Body);
            }
            throw new Exception("This expression cannot be evaluated. Cannot determine property location.");
        }
        public static string GetPath(this Expression expr)
        {
            if (expr is UnaryExpression)
            {
                expr = ((UnaryExpression)expr).Operand;
            }

            if (expr is MemberExpression || expr is ParameterExpression)
            {
                // The path is the text after the first dot: i.Address.City gives Address.City,
                // while a bare parameter i has no dot, so IndexOf gives -1 and all of i is
                // returned.
                string elem = expr.ToString();
                int dot = elem.IndexOf('.');
                return elem.Substring(dot + 1);
            }
            if (expr is MethodCallExpression)
            {
                string elem = expr.ToString();
                // For i.GetName() the slice runs from after the first dot up to the parenthesis,
                // giving GetName.
                int dot = elem.IndexOf('.')+1;
                int openParenthesis = elem.IndexOf('(');                
                return elem.Substring(dot, openParenthesis-dot);
            }

            if (expr is LambdaExpression)
            {
                return GetPath(((LambdaExpression)expr).Body);
            }
            throw new Exception("This expression cannot be evaluated. Cannot determine property location.");
        }

        public static object GetValue(this Expression expr, object instance)
        {
            // GetValue accepts and rejects the same expression shapes as GetPath.
            string path = expr.GetPath();
            return ValueRetriever.GetValue(instance, path);
        }
    }
}
