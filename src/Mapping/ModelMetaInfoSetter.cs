/*
 * Turns a lambda that selects a member of a model type into a dotted path string and passes it,
 * with the model type and a maximum length, to a shared IMetaInfoManipulator. SetInfo<T> creates a
 * typed setter over the same manipulator, and SetMaxLength returns that setter so calls can chain.
 */
using System;
using System.Linq.Expressions;

namespace CALRIBEX.TELRARA.Mapping
{
    public class ModelMetaInfoSetter
    {
        IMetaInfoManipulator _manipulator;

        public ModelMetaInfoSetter(IMetaInfoManipulator manipulator)
        {
            _manipulator = manipulator;
        }

        public ModelMetaInfoSetter<T> SetInfo<T>()
        {
            return new ModelMetaInfoSetter<T>(_manipulator);
        }
    }

    public class ModelMetaInfoSetter<T>
    {
        IMetaInfoManipulator _manipulator;

        public ModelMetaInfoSetter(IMetaInfoManipulator manipulator)
        {
            _manipulator = manipulator;
        }

        /// <summary>
        /// A lambda recurses into its body. A Convert node, added when a value-type member is boxed
        /// to object, is unwrapped first.
        /// </summary>
        static string GetPath(Expression expr)
        {
            if (expr is UnaryExpression)
            {
                expr = (expr as UnaryExpression).Operand;
            }

            if (expr is MemberExpression || expr is ParameterExpression)
            {
                // "x.Address.City" becomes "Address.City". A bare parameter "x" has no dot, so
                // IndexOf gives -1 and the whole name is kept.
                var source = expr.ToString();
                int firstDot = source.IndexOf('.');
                return source.Substring(firstDot + 1);
            }

            if (expr is LambdaExpression)
            {
                return GetPath((expr as LambdaExpression).Body);
            }

            throw new Exception("This expression cannot be evaluated. Cannot determine property location.");
        }

        public ModelMetaInfoSetter<T> SetMaxLength(Expression<Func<T, object>> path, int value)
        {
            var pathName = GetPath(path);
            _manipulator.SetMaxLength(typeof(T), pathName, value);
            return this;
        }
    }
}
