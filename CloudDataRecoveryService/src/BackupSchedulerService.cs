/*
 * Windows service that runs scheduled backups for each local-database program that has a next
 * backup time. Each gets a one-shot timer. On firing, the handler re-reads the entry, backs up
 * when due, saves the next time and re-arms the same timer. Entries added after OnStart get no
 * timer until the service starts again.
 */
using CloudDataRecoveryService.Common;
using CloudDataRecoveryService.Helpers;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Timers;

namespace CloudDataRecoveryService
{
	/// <summary>
	/// Servizio CloudDataRecoveryService: un timer per ogni programma non sospeso, che esegue il backup alla scadenza.
	/// </summary>
	public class BackupSchedulerService : ServiceBase
	{
		private readonly List<TimerExtended> timers = new List<TimerExtended>();

		public BackupSchedulerService()
		{
			ServiceName = "CloudDataRecoveryService";
		}

		protected override void OnStart(string[] args)
		{
			var localDatabaseModel = LocalDatabase.Get();

			foreach (var application in localDatabaseModel.Applications.Where(x => x.NextBackupDateTimeUtc.HasValue))
			{
				var timer = new TimerExtended(application.LicenseNumber, localDatabaseModel.ApiKey) { AutoReset = false };
				timer.Elapsed += timer_Elapsed;
				timers.Add(timer);
				setTimer(timer, application.NextBackupDateTimeUtc.Value);
				Log.Information("Backup {licenseNumber} schedulato il {next}", application.LicenseNumber, application.NextBackupDateTimeUtc);
			}
		}

		protected override void OnStop()
		{
			foreach (var timer in timers)
				timer.Dispose();

			timers.Clear();
		}

		/// <summary>
		/// The interval is clamped to at least 1 ms, so an overdue time fires almost at once.
		/// </summary>
		private static void setTimer(TimerExtended timer, DateTime nextBackupDateTimeUtc)
		{
			// Oltre Int32.MaxValue ms (circa 24 giorni) il timer scatta prima: timer_Elapsed lo reimposta.
			timer.Interval = Math.Min(Math.Max((nextBackupDateTimeUtc - DateTime.UtcNow).TotalMilliseconds, 1), int.MaxValue);
			timer.Start();
		}

		private async void timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			var timer = (TimerExtended)sender;
			var application = LocalDatabase.Get().Applications.FirstOrDefault(x => x.LicenseNumber == timer.LicenseNumber);
			// An entry that was removed or left without a next time ends its timer, which does not
			// re-arm by itself.
			if (application?.NextBackupDateTimeUtc == null)
				return;

			// If the time is still in the future after an early wake-up or a rescheduled save, the
			// timer waits for the rest.
			if (application.NextBackupDateTimeUtc > DateTime.UtcNow)
			{
				setTimer(timer, application.NextBackupDateTimeUtc.Value);
				return;
			}

			try
			{
				// The license is checked against the current database size before the backup runs.
				var databaseSize = await Utils.CalculateKBUsed(timer.LicenseNumber);
				Utils.ValidateAndGetLicense(timer.LicenseNumber, null, 0, true, databaseSize);

				await new DatabaseManagerHelper(timer.LicenseNumber).BackupAsync();
				application.LastBackupDateTimeUtc = DateTime.UtcNow;
				Log.Information("Backup {licenseNumber} eseguito", timer.LicenseNumber);
			}
			catch (Exception ex)
			{
				Log.Error("Errore backup {licenseNumber}: {ex}", timer.LicenseNumber, ex);
			}

			// Runs after failures too, so a failed backup waits for the next slot;
			// LastBackupDateTimeUtc changes only on success.
			application.NextBackupDateTimeUtc = Utils.GetNextBackupDateTimeUtc(application);
			LocalDatabase.InsertOrUpdateApplicationItem(application);
			setTimer(timer, application.NextBackupDateTimeUtc.Value);
		}
	}
}
