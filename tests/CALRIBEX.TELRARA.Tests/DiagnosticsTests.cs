using System;
using CALRIBEX.TELRARA.Diagnostics;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    public class DiagnosticsTests : IDisposable
    {
        private readonly MemoryAppender appender = new MemoryAppender();

        public DiagnosticsTests()
        {
            var repository = LogManager.GetRepository(typeof(Log4NetAdapter).Assembly);
            repository.ResetConfiguration();
            BasicConfigurator.Configure(repository, appender);
            Logging.Adapter = new Log4NetAdapter();
        }

        /// <summary>
        /// The memory appender would keep every event logged after the test (NHibernate's debug
        /// output of the store tests too) and fill the test process.
        /// </summary>
        public void Dispose()
        {
            LogManager.GetRepository(typeof(Log4NetAdapter).Assembly).ResetConfiguration();
        }

        [Fact]
        public void MessageReachesLog4NetFormattedUnderTheSourceType()
        {
            typeof(DiagnosticsTests).TraceInformation("sent to {0}", "a@b.example");

            var e = Assert.Single(appender.GetEvents());
            Assert.Equal(Level.Info, e.Level);
            Assert.Equal("sent to a@b.example", e.RenderedMessage);
            Assert.Equal(typeof(DiagnosticsTests).FullName, e.LoggerName);
        }

        [Fact]
        public void CriticalExceptionIsLoggedAsFatalWithTheException()
        {
            var ex = new InvalidOperationException("boom");
            Logging.Trace(LogType.Critical, typeof(DiagnosticsTests), ex);

            var e = Assert.Single(appender.GetEvents());
            Assert.Equal(Level.Fatal, e.Level);
            Assert.Same(ex, e.ExceptionObject);
        }

        [Fact]
        public void WarningOfAnObjectIsLoggedVerbatimUnderItsType()
        {
            this.TraceWarning("Directory {x} could not be deleted");

            var e = Assert.Single(appender.GetEvents());
            Assert.Equal(Level.Warn, e.Level);
            Assert.Equal("Directory {x} could not be deleted", e.RenderedMessage);
            Assert.Equal(typeof(DiagnosticsTests).FullName, e.LoggerName);
        }
    }
}
