using System;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine
{
    public abstract partial class DaybookBookingLine : StorableObject
    {
        [PersistedState]
        public virtual string Description { get; set; }

        [PersistedState]
        public virtual Accounting.BookingLine.BookingLineType Type { get; set; }

        [PersistedState]
        public virtual bool IsProcessed { get; set; }

        [PersistedState]
        public virtual DateTime BookingDate { get; set; }

        [PersistedState]
        public virtual DateTime InputDate { get; set; }

        /// <summary>
        /// Both dates start as now; BookingDate may then be overwritten with the real posting date.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
            this.InputDate = DateTime.Now;
            this.BookingDate = DateTime.Now;
        }

        /// <summary>
        /// Subclasses post to the ledger accounts, then set IsProcessed and save.
        /// </summary>
        public abstract void Flush();
        /// <summary>
        /// The daybooks sum this value per line type to get their debit and credit totals.
        /// </summary>
        public abstract decimal GetAmount();
    }
}
