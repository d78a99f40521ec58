/*
 * Backs up a licensed program's Firebird database to the cloud hub with nbackup, and rebuilds a
 * database from hub backups. The constructor reads the local settings once, so later edits to the
 * settings file are not seen by this instance. backup() writes a .nbk file, zips it under the same
 * base name, uploads the zip and removes both local files. Recovery relies on that naming to find
 * the .nbk inside each downloaded zip.
 */
using CloudDataRecoveryService.Common;
using CloudDataRecoveryService.Models;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace CloudDataRecoveryService.Helpers
{
	/// <summary>
	/// Backup nbackup del database del programma verso il cloud hub, e il suo ripristino.
	/// Nessuna verifica della licenza: la fanno i chiamanti.
	/// </summary>
	public class DatabaseManagerHelper
	{
		public const string DatabasePathRegistryValue = "DatabasePath";

		private readonly string licenseNumber;
		private readonly LocalDatabaseModel localDatabaseModel;
		private readonly FirebirdProvider firebirdProvider;

		public DatabaseManagerHelper(string licenseNumber)
		{
			this.licenseNumber = licenseNumber;
			localDatabaseModel = LocalDatabase.Get();
			firebirdProvider = new FirebirdProvider(localDatabaseModel.FirebirdConfiguration.Host, localDatabaseModel.FirebirdConfiguration.BinDirectory);
		}

		/// <summary>
		/// Success is always true; a failed version query throws instead of filling Message.
		/// </summary>
		public AsynchVersionResult GetFBVersion()
		{
			return new AsynchVersionResult() { Success = true, Data = firebirdProvider.GetVersion() };
		}

		public Task BackupLevelZeroAsynch()
		{
			// Forces a full level 0 backup, whatever the cloud holds, on a thread-pool thread.
			return Task.Run(() => backup(0));
		}

		/// <summary>
		/// Livello 1 sull'ultimo livello 0 presente nel cloud, livello 0 se non ce n'è.
		/// </summary>
		public async Task BackupAsync()
		{
			// Deleted cloud backups are ignored, so if every level 0 was deleted in the cloud the
			// next backup is a level 0.
			var backups = await getBackups();
			await Task.Run(() => backup(backups.Any(x => x.Level == 0) ? 1 : 0));
		}

		/// <summary>
		/// Scarica il backup scelto e il livello 0 su cui si basa, e li ripristina in un nuovo database: ne restituisce il percorso.
		/// </summary>
		public async Task<string> RecoveryAsync(CloudDataRecoveryBackup backup)
		{
			var chain = new List<CloudDataRecoveryBackup>() { backup };
			// The newest level 0 taken at or before the chosen backup is used: with level 0 copies
			// at 01:00 and 03:00 and a level 1 at 02:00, it picks 01:00. It goes first because
			// nbackup restores the level 0 before its increments.
			if (backup.Level > 0)
				chain.Insert(0, (await getBackups()).Where(x => x.Level == 0 && x.BackupDateTimeUtc <= backup.BackupDateTimeUtc).OrderByDescending(x => x.BackupDateTimeUtc).FirstOrDefault()
					?? throw new Exception("Backup di livello 0 non trovato per il backup selezionato."));

			return await Task.Run(() =>
			{
				string recoveryDirectory = Path.Combine(localDatabaseModel.WorkingSpaceDirectory, $"Recovery_{licenseNumber}_{DateTime.Now:yyyyMMddHHmmss}");
				Directory.CreateDirectory(recoveryDirectory);

				var notificationHubHelper = new NotificationHubHelper(localDatabaseModel.ApiKey, licenseNumber);
				foreach (var item in chain)
				{
					string zipFileName = Path.Combine(recoveryDirectory, item.FileName);
					File.WriteAllBytes(zipFileName, notificationHubHelper.DownloadCloudDataRecoveryBackup(item.Id));
					Utils.ExtractAll(zipFileName, recoveryDirectory);
					File.Delete(zipFileName);
				}

				string databaseFileName = Path.Combine(recoveryDirectory, licenseNumber + ".fdb");
				firebirdProvider.Restore(databaseFileName, chain.Select(x => Path.Combine(recoveryDirectory, Path.ChangeExtension(x.FileName, ".nbk"))));
				return databaseFileName;
			});
		}

		private async Task<List<CloudDataRecoveryBackup>> getBackups()
		{
			var dataResponse = await Utils.getRecoveryBackups(licenseNumber, localDatabaseModel);
			if (!dataResponse.Status)
				throw new Exception(dataResponse.Message);

			// Throws with the hub's message when Status is false.
			return dataResponse.Response.Where(x => !x.Deleted).ToList();
		}

		private void backup(int level)
		{
			var application = localDatabaseModel.Applications.First(x => x.LicenseNumber == licenseNumber);
			string databaseFileName;
			// A missing registry key or value gives an empty string here, which the check below
			// turns into an error.
			using (var key = Registry.LocalMachine.OpenSubKey(Constants.GetRegistryKey()[application.Prefix]))
				databaseFileName = Convert.ToString(key?.GetValue(DatabasePathRegistryValue));

			if (string.IsNullOrEmpty(databaseFileName))
				throw new Exception($"Database del programma {application.Name} non trovato nel registro.");

			// For example {license}_{stamp}_1.nbk, with a UTC stamp to the second, and
			// {license}_{stamp}_1.zip beside it.
			string backupFileName = Path.Combine(localDatabaseModel.WorkingSpaceDirectory, $"{licenseNumber}_{DateTime.UtcNow:yyyyMMddHHmmss}_{level}.nbk");
			string zipFileName = Path.ChangeExtension(backupFileName, ".zip");
			try
			{
				firebirdProvider.Backup(level, databaseFileName, backupFileName);
				Utils.Compress(zipFileName, new[] { backupFileName });
				new NotificationHubHelper(localDatabaseModel.ApiKey, licenseNumber).UploadCloudDataRecoveryBackup(zipFileName, level);
			}
			finally
			{
				// Runs even when the upload fails, so no backup files stay behind; File.Delete
				// ignores a file that was never created.
				File.Delete(backupFileName);
				File.Delete(zipFileName);
			}
		}
	}
}
