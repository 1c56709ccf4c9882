using System;
using CALRIBEX.TELRARA.Boot;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Workflow;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    [Collection("Application")]
    public class ProcessTests
    {
        public class CountingPackage : IPackage
        {
            public static int Runs;
            public void Apply() { Runs++; }
        }

        public ProcessTests()
        {
            TestApplication.EnsureStarted();
        }

        [Fact]
        public void ScheduledProcessesRunWhenTheirIntervalOrTimeOfDayIsDue()
        {
            // Starts one minute before the nightly 03:00 slot, so the first call can run only the
            // hourly process.
            var start = new DateTime(2026, 12, 13, 2, 59, 0);
            var hourly = new ProcessRegistration { Type = typeof(CountingPackage), IntervalMinutes = 60 };
            var nightly = new ProcessRegistration { Type = typeof(CountingPackage), Hour = 3, Minute = 0 };
            var processes = new[] { hourly, nightly };
            CountingPackage.Runs = 0;

            // At 02:59 the hourly process has never run and is due, while the nightly one is not
            // yet due and keeps a null LastRunDate.
            TELRARAHandler.RunDueProcesses(processes, start);
            Assert.Equal(1, CountingPackage.Runs);
            Assert.Null(nightly.LastRunDate);

            // At 03:00 only the nightly process runs, because the hourly one last ran just one
            // minute earlier.
            TELRARAHandler.RunDueProcesses(processes, start.AddMinutes(1));
            Assert.Equal(2, CountingPackage.Runs);
            Assert.Equal(start, hourly.LastRunDate);

            TELRARAHandler.RunDueProcesses(processes, start.AddMinutes(60));
            Assert.Equal(3, CountingPackage.Runs);
            TELRARAHandler.RunDueProcesses(processes, start.AddHours(23));
            Assert.Equal(4, CountingPackage.Runs);
            // At 03:00 the next day both are due, so the count goes from 4 to 6.
            TELRARAHandler.RunDueProcesses(processes, start.AddHours(24).AddMinutes(1));
            Assert.Equal(6, CountingPackage.Runs);
        }
    }
}
