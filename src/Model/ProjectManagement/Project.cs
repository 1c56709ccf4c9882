/*
 * A project keeps a billing plan, sales daybook, debitor, state and payment lines. Starting it
 * sets the state to Started, then saves one down-payment item per payment line at the plan's start
 * percentage, but only when that percentage is above zero. Finally it saves the project itself.
 * The payment items are saved one by one as they are built, before the project is saved.
 */
using System;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Accounting.Daybook;
using CALRIBEX.TELRARA.Model.Accounting;
using CALRIBEX.TELRARA.Model.Accounting.Billing;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.ProjectManagement
{
    [ModuleItem("ProjectManagement")]
    [PersistedEntity]
    public class Project : TitleDescriptionItem
    {
        [DynamicEnumerator]
        [PersistedState]
        public virtual BillingPlan InvoicePlan { get; set; }

        [PersistedState]
        public virtual IList<OutgoingInvoice> Invoices { get; set; }

        /// <summary>
        /// The percentage comes from the passed project's State and this project's plan. Any state
        /// other than Started, Resolved or Closed gives zero, so no payment items are made.
        /// </summary>
        public virtual void SendInvoice(Project project)
        {
            Decimal percentage = default(Decimal);
            // With no invoice plan the percentage stays zero, so no payment items are made.
            if (this.InvoicePlan != null)
            switch (project.State)
            {
                case ProjectState.Started: percentage = this.InvoicePlan.StartPercentage; break;
                case ProjectState.Resolved: percentage = this.InvoicePlan.ResolvedPercentage; break;
                case ProjectState.Closed: percentage = this.InvoicePlan.ClosedPercentage; break;
            }

            if (percentage > Decimal.Zero)
            {
                foreach (var item in this.PaymentItems)
                {
                    // Each new item takes the line's amount, the project's debitor and sales
                    // daybook, and the product's VAT tariff. Its price is the product price scaled
                    // by the percentage. For example, a price of 200 at 25 percent gives 200 / 100
                    // * 25 = 50.
                    EntityHelper.Save(new PaymentItem()
                    {
                        Amount = item.Amount,
                        Debitor = this.Debitor,
                        Name = "Aanbetaling " + percentage + "% " + this.Name,
                        SalesDaybook = this.SalesDaybook,
                        Price = (item.Product.GetPrice(null) / 100) * percentage,
                        VatTarrif = item.Product.PriceSettings.VatTarrif
                    });
                }
            }
        }

        [DynamicEnumerator]
        [PersistedState]
        public virtual SalesDaybook SalesDaybook { get; set; }

        [PersistedState]
        public virtual ProjectState State { get; set; }

        [PersistedState]
        [DynamicEnumerator]
        public virtual IDebitorExtended Debitor { get; set; }

        [ModelMethod]
        public virtual void Start()
        {
            // State must be set before SendInvoice, which uses it to choose the start percentage.
            this.State = ProjectState.Started;
            this.SendInvoice(this);
            EntityHelper.Save(this);
        }

        [PersistedState]
        public virtual IList<ProjectPaymentLine> PaymentItems { get; set; }
    }
}
