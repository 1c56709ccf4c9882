using System;
using System.Collections.Generic;
using System.Threading;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Workflow;

namespace CALRIBEX.TELRARA.Boot
{
    public partial class TELRARAHandler
    {
        private static Timer _processTimer;

        /// <summary>
        /// Runs the modules' scheduled processes (RegisterProcess): the timer looks once a minute
        /// for processes that are due.
        /// </summary>
        private static void StartProcesses()
        {
            _processTimer = new Timer(state => RunDueProcesses(Application.Current.Mapping.Processes, DateTime.Now), null, TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }

        /// <summary>
        /// Runs each process that is due at the given time as one unit of work in the entity store:
        /// flushed when it succeeds, rolled back when it fails.
        /// </summary>
        public static void RunDueProcesses(IEnumerable<ProcessRegistration> processes, DateTime now)
        {
            foreach (ProcessRegistration process in processes)
            {
                if (!IsDue(process, now)) continue;
                process.LastRunDate = now;
                try
                {
                    ((IPackage)Activator.CreateInstance(process.Type)).Apply();
                    if (Application.IsConfigured) EntityStore.Flush();
                }
                catch (Exception ex)
                {
                    if (Application.IsConfigured) EntityStore.Rollback();
                    ExceptionHandler.Handle(process.Type, ex);
                }
            }
        }

        /// <summary>
        /// A process with an interval is due when the interval has passed since its last run; one
        /// with a time of day is due once a day from that time on.
        /// </summary>
        private static bool IsDue(ProcessRegistration process, DateTime now)
        {
            if (process.IntervalMinutes > 0)
                return process.LastRunDate == null || now >= process.LastRunDate.Value.AddMinutes(process.IntervalMinutes);

            DateTime today = now.Date.AddHours(process.Hour).AddMinutes(process.Minute);
            return now >= today && (process.LastRunDate == null || process.LastRunDate < today);
        }
    }
}
