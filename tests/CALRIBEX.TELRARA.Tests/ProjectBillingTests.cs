using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Accounting;
using CALRIBEX.TELRARA.Model.ProjectManagement;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    [Collection("EntityStore")]
    public class ProjectBillingTests : IDisposable
    {
        /// <summary>
        /// The process ID in the name gives concurrent test processes separate databases.
        /// </summary>
        private static readonly string Database = "telrara_sales_project_" + System.Diagnostics.Process.GetCurrentProcess().Id;

        public ProjectBillingTests()
        {
            SiteStore.Start(Database);
        }

        public void Dispose()
        {
            SiteStore.Drop(Database);
        }

        [Fact]
        public void StartingAProjectBillsTheStartPercentageOfEachLinesBasePrice()
        {
            var product = WebshopTests.NewProduct(1000, 50);
            var project = new Project
            {
                Name = "Roof", Code = "P1",
                InvoicePlan = new BillingPlan { Name = "30/50/20", StartPercentage = 30, ResolvedPercentage = 50, ClosedPercentage = 20 },
                PaymentItems = new List<ProjectPaymentLine> { new ProjectPaymentLine { Name = "Tiles", Product = product, Amount = 2 } }
            };
            EntityHelper.Save(project.InvoicePlan);
            EntityHelper.Save(project);

            project.Start();
            EntityStore.Flush();
            // Rollback after Flush, so the asserts below read the flushed work.
            EntityStore.Rollback();

            var item = EntityStore.Query<PaymentItem>().Single();
            Assert.Equal(ProjectState.Started, EntityStore.Load<Project>(project.ID).State);
            // 30% of the base price 1000 gives 300. The product's 50% sale is not taken off.
            Assert.Equal(300m, item.Price);
            Assert.Equal(2m, item.Amount);
            // The VAT comes from the product's own 21% tariff.
            Assert.Equal(21m, item.VatTarrif.Percentage);
            Assert.Equal("Aanbetaling 30% Roof", item.Name);
        }
    }
}
