using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// The property changes of one update, as the persistence layer found them on flush.
    /// </summary>
    public class UpdateChangeContext
    {
        public UpdateChangeContext()
        {
            Changes = new List<Operation>();
        }

        public List<Operation> Changes { get; set; }

        /// <summary>
        /// True when a change was recorded for the property the expression points at, e.g.
        /// i => i.Parent.
        /// </summary>
        public bool IsChanged<T>(Expression<Func<T, object>> property)
        {
            string path = property.GetPath();
            return Changes.Any(i => i.PropertyName == path);
        }

        /// <summary>
        /// One changed property with its value before and after the update.
        /// </summary>
        public class Operation
        {
            public string PropertyName { get; set; }
            public object OldValue { get; set; }
            public object NewValue { get; set; }
        }
    }
}
