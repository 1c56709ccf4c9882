using System;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.BookingLine
{
    public abstract partial class BookingLine : StorableObject
    {
        [PersistedState]
        [DefaultOutput()]
        public virtual string BookingNumber { get; set; }

        [PersistedState]
        public virtual string Description { get; set; }

        [PersistedState]
        [DefaultOutput()]
        [FormatString("{0:C}")]
        public virtual decimal Amount { get; set; }

        [PersistedState]
        [DefaultOutput()]
        [DefaultSortValue()]
        public virtual DateTime BookingDate { get; set; }

        [PersistedState]
        public virtual DateTime InputDate { get; set; }

        [PersistedState]
        public virtual string Source { get; set; }

        /// <summary>
        /// InputDate is fixed at construction; BookingDate is left at its default.
        /// </summary>
        public BookingLine()
        {
            InputDate = DateTime.Now;
        }
    }
}
