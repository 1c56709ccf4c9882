using System;
using NHibernate.Linq;
using CALRIBEX.TELRARA.Model.Accounting.Daybook;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Accounting.Reporting
{
    /// <summary>
    /// Vat report.
    /// </summary>
    [PersistedEntity, ModuleItem("Accounting", SubModuleName="Reporting")]
    public class VatReport : StorableObject
    {
        [ModelMethod]
        public virtual void SetAsPayed([DynamicEnumerator]IPaymentDaybook paymentMethod)
        {
            // Pays the current Balance out of the chosen daybook against the VATRC account; a
            // negative Balance is passed through unchanged.
            paymentMethod.WriteCredit(this.Administration.LedgerAccounts.VATRC,"Betaling BTW", Balance);
        }

        /// <summary>
        /// Method to setup a balance
        /// </summary>
        [GlobalModelMethod]
        public static void BookVat([DynamicEnumerator]Administration administration)
        {
            // Reads the credit balance of VAT in and the debit balance of VAT out (net of earlier
            // clearings), then clears both into VATRC with opposite postings.
            decimal vatin = administration.LedgerAccounts.VATIn.Credit - administration.LedgerAccounts.VATIn.Debit;
            decimal vatout = administration.LedgerAccounts.VATOut.Debit - administration.LedgerAccounts.VATOut.Credit;

            // Each clearing is posted as a pair of equal amounts, so VATRC receives exactly what
            // leaves VATOut and VATIn.
            administration.LedgerAccounts.VATRC.WriteDebit("", DateTime.Now, DateTime.Now, "Betaalde BTW", vatout);
            administration.LedgerAccounts.VATOut.WriteCredit("", administration.VatCreditor, DateTime.Now, DateTime.Now, "BTW Betaling",vatout);

            administration.LedgerAccounts.VATRC.WriteCredit("", administration.VatCreditor, DateTime.Now, DateTime.Now, "Ontvangen BTW", vatin);
            administration.LedgerAccounts.VATIn.WriteDebit("", DateTime.Now, DateTime.Now, "BTW Betaling", vatin);

            // The report records only the amounts booked by this run; running it again books only
            // what came in since.
            EntityHelper.Save(new VatReport() { VATIn = vatin, VATOut = vatout, Administration = administration });
        }

        /// <summary>
        /// Vat to be payed
        /// </summary>
        [PersistedState]
        public virtual decimal VATIn
        {
            get;
            set;
        }

        [PersistedState]
        public virtual decimal VATOut
        {
            get;
            set;
        }

        /// <summary>
        /// VAT in minus VAT out; for example, 210 in and 60 out gives 150.
        /// </summary>
        public virtual decimal Balance { get { return VATIn - VATOut; } }

        [PersistedState, DynamicEnumerator]
        public virtual Administration Administration
        {
            get;
            set;
        }

        public virtual void Flush()
        {

        }
    }
}
