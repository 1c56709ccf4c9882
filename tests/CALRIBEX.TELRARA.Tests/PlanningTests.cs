using System;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CRM.Planning.Tasks;
using CALRIBEX.TELRARA.Model.Planning;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    [PersistedEntity]
    public class PlanningResource : StorableObject, IPlannable
    {
        [PersistedState]
        public virtual string Name { get; set; }
    }

    public class PlanningTestModule : Model.Module
    {
        protected override void Initialize()
        {
            RegisterType<PlanningResource>();
            RegisterModule<Module.Planning>();
        }
    }

    [Collection("EntityStore")]
    public class PlanningTests : IDisposable
    {
        private static readonly string Database = "telrara_sales_plan_" + System.Diagnostics.Process.GetCurrentProcess().Id;
        private static readonly string ConnectionString = "Server=127.0.0.1;Database=" + Database + ";User ID=telrara;Password=telrara";

        public PlanningTests()
        {
            BusinessStore.Implement(ConnectionString, typeof(PlanningTestModule));
        }

        public void Dispose()
        {
            BusinessStore.Drop(ConnectionString, Database);
        }

        [Fact]
        public void AResourceNotAvailableOnADateIsLeftOutOfThatDaysPlannableItems()
        {
            var away = new PlanningResource { Name = "Away" };
            var here = new PlanningResource { Name = "Here" };
            EntityHelper.Save(away);
            EntityHelper.Save(here);
            var plan = away.GetPlan();
            plan.NotAvailableDates.Add(new DateTime(2026, 5, 4));
            EntityHelper.Save(plan);
            EntityStore.Flush();

            var free = Enumerable.Cast<PlanningResource>(TaskPlanner.GetPlannableItems(new DateTime(2026, 5, 4, 15, 30, 0))).Select(r => r.Name).ToList();
            var all = Enumerable.Cast<PlanningResource>(TaskPlanner.GetPlannableItems(new DateTime(2026, 5, 5))).Select(r => r.Name).OrderBy(n => n).ToList();

            Assert.Equal(new[] { "Here" }, free);
            Assert.Equal(new[] { "Away", "Here" }, all);
        }
    }
}
