/*
 * Abstract accounting item whose Credit and Debit properties call subclass hooks on each read and
 * display as currency.
 */
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Daybook
{
    [AvailablePermission(Security.AuthorizationLevel.Select|Security.AuthorizationLevel.Execute)]
    [ModuleItem("Accounting")]
    public abstract class Daybook : TitleDescriptionItem
    {
        protected Daybook() { }

        protected abstract decimal GetCredit();

        protected abstract decimal GetDebit();

        [FormatString("{0:C}")]
        public virtual decimal Credit
        {
            // Recomputed on every read, so no value is cached here.
            get { return GetCredit(); }
        }

        [FormatString("{0:C}")]
        public virtual decimal Debit
        {
            get { return GetDebit(); }
        }
    }
}
