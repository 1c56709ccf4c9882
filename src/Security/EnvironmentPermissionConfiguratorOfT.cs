using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace CALRIBEX.TELRARA.Security
{
    /// <summary>
    /// Configures the permission of one environment of type T; members are named with lambdas.
    /// Methods are members too: denying a method denies its Execute level.
    /// </summary>
    public class EnvironmentPermissionConfigurator<T>
    {
        private EnvironmentPermission _permission;

        internal EnvironmentPermissionConfigurator(EnvironmentPermission permission)
        {
            _permission = permission;
        }

        /// <summary>
        /// Without a member, the level goes into the denials of the whole environment.
        /// </summary>
        public EnvironmentPermissionConfigurator<T> Deny(AuthorizationLevel level)
        {
            _permission.Denied = AuthorizationLevelHelper.Merge(_permission.Denied, level);

            return this;
        }

        /// <summary>
        /// The member lambda is turned into a dotted path, e.g. i =&gt; i.Address.City gives
        /// Address.City.
        /// </summary>
        public EnvironmentPermissionConfigurator<T> Deny(AuthorizationLevel level, Expression<Func<T, object>> member)
        {
            var p = _permission.GetProperty(GetPath(member), true);
            p.Denied = AuthorizationLevelHelper.Merge(p.Denied, level);

            return this;
        }

        /// <summary>
        /// A method counts as a member, and denying it denies its Execute level.
        /// </summary>
        public EnvironmentPermissionConfigurator<T> DenyMethod(Expression<Action<T>> method)
        {
            var p = _permission.GetProperty(GetPath(method), true);
            p.Denied = AuthorizationLevelHelper.Merge(p.Denied, AuthorizationLevel.Execute);

            return this;
        }

        public EnvironmentPermissionConfigurator<T> AllowMethod(Expression<Action<T>> method)
        {
            var p = _permission.GetProperty(GetPath(method), true);
            p.Allowed = AuthorizationLevelHelper.Merge(p.Allowed, AuthorizationLevel.Execute);

            return this;
        }

        /// <summary>
        /// "i => i.Address.City" gives "Address.City"; "i => i.Reset()" gives "Reset".
        /// </summary>
        private static string GetPath(LambdaExpression expression)
        {
            Expression body = expression.Body;

            // A value-type member cast to object arrives wrapped in a Convert node, e.g. i =>
            // i.Age; unwrap it first.
            if (body is UnaryExpression)
                body = ((UnaryExpression)body).Operand;

            // Only the method name is kept, so i => i.Address.Reset() also gives Reset.
            if (body is MethodCallExpression)
                return ((MethodCallExpression)body).Method.Name;

            var names = new List<string>();

            // Walk from the last member back towards the parameter, inserting at the front so the
            // path reads outer to inner.
            while (body is MemberExpression)
            {
                names.Insert(0, ((MemberExpression)body).Member.Name);
                body = ((MemberExpression)body).Expression;
            }

            // The body named no member, e.g. i => i.
            if (names.Count == 0)
                throw new ArgumentException("The expression names no member of " + typeof(T).Name, "expression");

            return string.Join(".", names);
        }
    }
}
