using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Sets the order in which the properties of model types are listed (ModelStore.GetProperties).
    /// </summary>
    public abstract class ModelSorter
    {
        private readonly Dictionary<Type, List<string>> _orders = new Dictionary<Type, List<string>>();
        private bool _sorted;

        protected abstract void Sort();

        protected PropertyOrder<T> SetOrder<T>()
        {
            var order = new List<string>();
            _orders[typeof(T)] = order;
            return new PropertyOrder<T>(order);
        }

        /// <summary>
        /// The ordered property names for the type, taken from the nearest sorted type in its
        /// base chain; null when the sorter says nothing about it.
        /// </summary>
        public IList<string> GetOrder(Type type)
        {
            if (!_sorted)
            {
                Sort();
                _sorted = true;
            }
            for (Type t = type; t != null; t = t.BaseType)
            {
                List<string> order;
                if (_orders.TryGetValue(t, out order))
                {
                    return order;
                }
            }
            return null;
        }

        public class PropertyOrder<T>
        {
            private readonly List<string> _order;

            internal PropertyOrder(List<string> order)
            {
                _order = order;
            }

            public PropertyOrder<T> ThenBy(Expression<Func<T, object>> property)
            {
                Expression body = property.Body;
                if (body is UnaryExpression)
                {
                    body = ((UnaryExpression)body).Operand;
                }
                _order.Add(((MemberExpression)body).Member.Name);
                return this;
            }
        }
    }
}
