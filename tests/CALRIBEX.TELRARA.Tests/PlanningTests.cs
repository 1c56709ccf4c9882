using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CRM.Planning.Tasks;
using CALRIBEX.TELRARA.Model.Planning;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    [Collection("EntityStore")]
    public class PlanningTests : IDisposable
    {
        /// <summary>
        /// The process id in the name keeps concurrent test runs off each other's database.
        /// </summary>
        private static readonly string Database = "telrara_sales_plan_" + System.Diagnostics.Process.GetCurrentProcess().Id;

        public PlanningTests()
        {
            // Each test gets a fresh database, dropped again in Dispose.
            SiteStore.Start(Database);
        }

        public void Dispose()
        {
            SiteStore.Drop(Database);
        }

        [Fact]
        public void AResourceNotAvailableOnADateIsLeftOutOfThatDaysPlannableItems()
        {
            var away = new Example.Appointment { Subject = "Away" };
            var here = new Example.Appointment { Subject = "Here" };
            EntityHelper.Save(away);
            EntityHelper.Save(here);
            var plan = away.GetPlan();
            // Only the date is marked, yet the whole day counts: a time of 15:30 on it is still
            // excluded.
            plan.NotAvailableDates.Add(new DateTime(2026, 5, 4));
            EntityHelper.Save(plan);
            EntityStore.Flush();

            var free = Enumerable.Cast<Example.Appointment>(TaskPlanner.GetPlannableItems(new DateTime(2026, 5, 4, 15, 30, 0))).Select(r => r.Subject).ToList();
            var all = Enumerable.Cast<Example.Appointment>(TaskPlanner.GetPlannableItems(new DateTime(2026, 5, 5))).Select(r => r.Subject).OrderBy(n => n).ToList();

            Assert.Equal(new[] { "Here" }, free);
            Assert.Equal(new[] { "Away", "Here" }, all);
        }

        /// <summary>
        /// A run sheet from 2026-05-04 09:00: "Welcome" (30 minutes), then "Tour" (45) on the resource.
        /// </summary>
        private static Script RunSheet(Example.Appointment resource)
        {
            // "Welcome" runs 09:00–09:30, then "Tour" 09:30–10:15.
            var script = new Script { Schedule = new ScriptSchedule { Name = "Opening", StartDate = new DateTime(2026, 5, 4, 9, 0, 0) } };
            script.Items = new List<ScriptItemLine>
            {
                new ScriptItemHeader { Script = script, Name = "Welcome", Duration = 30, Notes = new Dictionary<TaskCategory, string>() },
                new GeneralScriptItem { Script = script, Name = "Tour", Duration = 45, Resource = resource, Notes = new Dictionary<TaskCategory, string>() }
            };
            return script;
        }

        [Fact]
        public void ARunSheetClonedToANewDateKeepsItsItemsTimesWithoutResources()
        {
            var resource = new Example.Appointment { Subject = "Crew" };
            EntityHelper.Save(resource);
            var script = RunSheet(resource);
            EntityHelper.Save(script);
            EntityStore.Flush();
            // The saved rows outlast the Rollback, which Load below relies on. Loading after it
            // reads the script back from the store.
            EntityStore.Rollback();

            // Moved to 1 June 14:00 with false, so resources are left out: Tour starts at 14:30
            // and the script ends at 15:15.
            var clone = EntityStore.Load<Script>(script.ID).Schedule.Clone(new DateTime(2026, 6, 1, 14, 0, 0), false);
            EntityStore.Flush();
            EntityStore.Rollback();

            var stored = EntityStore.Load<Script>(clone.ID);
            Assert.Equal(new[] { "Welcome", "Tour" }, stored.Items.Select(i => i.Name));
            var tours = EntityStore.Query<GeneralScriptItem>().ToList();
            var tour = tours.Single(i => i.Script.ID == clone.ID);
            Assert.Equal(new DateTime(2026, 6, 1, 14, 30, 0), tour.StartDate);
            Assert.Equal(new DateTime(2026, 6, 1, 15, 15, 0), stored.EndDate);
            Assert.Null(tour.Resource);
            // The original item keeps its resource.
            Assert.Equal(resource.ID, tours.Single(i => i.Script.ID == script.ID).Resource.ID);
        }

        [Fact]
        public void AnAttachmentIsAddedToALoadedRunSheetItemWhoseResourceIsNotLoaded()
        {
            var resource = new Example.Appointment { Subject = "Crew" };
            var script = RunSheet(resource);
            EntityHelper.Save(resource);
            EntityHelper.Save(script);
            EntityStore.Flush();

            var items = EntityStore.Load<Script>(script.ID).Items;
            // Item 1 is "Tour", the one carrying the resource.
            var item = items[1];
            EntityHelper.AddAttachment(item, "route.txt", "Attachments", new byte[] { 1, 2, 3 });
            // Touching the detached header reattaches the item by cascade, with its Resource still unloaded.
            EntityHelper.AddAttachment(items[0], "agenda.txt", "Attachments", new byte[] { 5 });
            EntityHelper.AddAttachment(item, "crew.txt", "Attachments", new byte[] { 4 });
            EntityStore.Flush();

            Assert.Equal(new[] { "crew.txt", "route.txt" }, EntityHelper.GetAllAttachmentInfo(item).Select(f => f.FileName).OrderBy(n => n));
            Assert.Single(EntityHelper.GetAllAttachmentInfo(items[0]));
            // Adding attachments records a LastSavedDate change on the item.
            Assert.NotEmpty(EntityHistory.GetChanges(item, "LastSavedDate"));
        }

        [Fact]
        public void CalendarPositionsOnAScriptsPlannerFollowTheScriptAndLeaveNoHoleWhenRemoved()
        {
            var staff = new TaskCategory { Code = "S", Name = "Staff" };
            var tour = new TaskAlternate { Code = "T", Name = "Tour", Category = staff };
            var bar = new TaskAlternate { Code = "B", Name = "Bar", Category = staff };
            var crew = new[] { "Ann", "Bob", "Cas" }.Select(n => new Example.Appointment { Subject = n }).ToList();
            var script = new Script { Schedule = new ScriptSchedule { Name = "Opening", StartDate = new DateTime(2026, 5, 4, 9, 0, 0) } };
            script.Items = new List<ScriptItemLine> { new ScriptItemHeader { Script = script, Name = "Welcome", Duration = 30, Notes = new Dictionary<TaskCategory, string>() } };
            foreach (var entity in new IEntity[] { staff, tour, bar, script }.Concat(crew)) EntityHelper.Save(entity);
            var planner = TaskPlanner.GetPlanner(script);
            // Bar allows one position and Tour two, yet all three crew members are added to Tour.
            planner.SetMaxAmount(bar.ID, 1);
            planner.SetMaxAmount(tour.ID, 2);
            crew.ForEach(c => planner.AddPosition(tour.ID, c.ID));
            EntityHelper.Save(planner);
            EntityStore.Flush();
            EntityStore.Rollback();

            planner = TaskPlanner.GetPlanner(EntityStore.Load<Script>(script.ID));
            // The script's first entry ends at 09:00 + 30 minutes.
            Assert.Equal(new DateTime?(new DateTime(2026, 5, 4, 9, 30, 0)), planner.GetPlan()[0].EndDate);
            Assert.True(planner.IsScheduled(tour.ID, crew[0].ID));
            planner.RemovePosition(tour.ID, crew[0].ID);
            // Removed by position id instead of by task and resource; either way leaves no hole.
            planner.RemovePosition(planner.GetPlan().Single(p => p.EntityID == crew[1].ID).PositionID);
            // With its maximum at 0, Bar no longer counts as a needed position.
            planner.SetMaxAmount(bar.ID, 0);
            EntityStore.Flush();
            EntityStore.Rollback();

            script = EntityStore.Load<Script>(script.ID);
            planner = TaskPlanner.GetPlanner(script);
            Assert.False(planner.IsScheduled(tour.ID, crew[0].ID));
            Assert.Equal(new[] { crew[2].ID }, planner.GetPlan().Select(p => p.EntityID));
            // Only Tour is still needed, with its maximum of 2.
            Assert.Equal(new[] { 2 }, planner.GetNeededPositions().Select(p => p.MaxAmount));
            TaskPlanner.DeletePlanner(script);
            EntityStore.Flush();
            Assert.False(TaskPlanner.HasPlanner(script));
        }
    }
}
