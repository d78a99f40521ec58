/*
 * Runs the backup scheduler service against a licensing server that refuses the license and checks
 * that it fails softly. A due program is stored locally, and the service is started through its
 * protected OnStart. The test then waits until the next backup time moves into the future, which
 * marks the run as done.
 */
using CloudDataRecoveryService;
using CloudDataRecoveryService.Common;
using CloudDataRecoveryService.Helpers;
using CloudDataRecoveryService.Models;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace CloudDataRecovery.Tests
{
    public class BackupSchedulerServiceTests
    {
        private class StartableService : BackupSchedulerService
        {
            public void Start() => OnStart(null);
            public void StopTimers() => OnStop();
        }

        private class ListSink : ILogEventSink
        {
            public readonly List<LogEvent> Events = new List<LogEvent>();
            /// <summary>
            /// Locked in case events arrive from more than one thread.
            /// </summary>
            public void Emit(LogEvent logEvent) { lock (Events) Events.Add(logEvent); }
        }

        [Fact]
        public void ElapsedRun_WithTheLicenceRefused_LogsTheRefusal_UploadsNothing_AndStaysScheduled()
        {
            // A fresh license number on each run keeps earlier hub uploads from showing up.
            string licenseNumber = "SV" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var due = DateTime.UtcNow.AddMinutes(-1);
            TestHelper.ResetLocalDatabase(new ApplicationItem()
            {
                LicenseNumber = licenseNumber, Prefix = "H", Name = "Hotel", BackupType = "Giorno", NextBackupDateTimeUtc = due
            });
            var sink = new ListSink();
            Log.Logger = new LoggerConfiguration().WriteTo.Sink(sink).CreateLogger();

            var service = new StartableService();
            service.Start();
            TestHelper.WaitFor(() => LocalDatabase.Get().Applications[0].NextBackupDateTimeUtc > DateTime.UtcNow);
            service.StopTimers();

            var error = sink.Events.Single(x => x.Level == LogEventLevel.Error);
            Assert.Contains("Licenza non valida", error.RenderMessage());
            Assert.Empty(Utils.getRecoveryBackups(licenseNumber, LocalDatabase.Get()).Result.Response);
            var application = LocalDatabase.Get().Applications[0];
            Assert.Null(application.LastBackupDateTimeUtc);
            // The next run is one day after the old due time rather than after now, within one
            // second.
            Assert.Equal(due.AddDays(1), application.NextBackupDateTimeUtc.Value, TimeSpan.FromSeconds(1));
        }
    }
}
