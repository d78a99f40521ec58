/*
 * Loads and saves the service settings and the list of programs as one JSON file. Every Get reads
 * and deserializes the file anew, so each caller gets its own copy. The update methods read the
 * whole file, change that copy and write it back whole through Set.
 */
using CloudDataRecoveryService.Common;
using CloudDataRecoveryService.Models;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.IO;
using System.Linq;

namespace CloudDataRecoveryService.Helpers
{
	/// <summary>
	/// Impostazioni e programmi, in un file JSON condiviso dal programma e dal servizio (setting LocalDatabaseFilename).
	/// </summary>
	public static class LocalDatabase
	{
		public static string LocalDatabaseFilename
		{
			get
			{
				// The setting may hold environment variables such as %ProgramData%, which are
				// expanded; an empty or absent setting falls back to the common application data
				// folder.
				string fileName = Convert.ToString(ConfigurationManager.AppSettings["LocalDatabaseFilename"]);
				if (string.IsNullOrEmpty(fileName))
					return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CloudDataRecovery", "LocalDatabase.json");

				return Environment.ExpandEnvironmentVariables(fileName);
			}
		}

		public static LocalDatabaseModel Get()
		{
			// With no file yet, a fresh model is returned but not saved; only the Firebird bin
			// directory comes from a setting.
			if (!File.Exists(LocalDatabaseFilename))
			{
				var model = new LocalDatabaseModel();
				model.FirebirdConfiguration.BinDirectory = Convert.ToString(ConfigurationManager.AppSettings["FirebirdBinDirectory"]);
				return model;
			}

			return JsonConvert.DeserializeObject<LocalDatabaseModel>(File.ReadAllText(LocalDatabaseFilename));
		}

		public static void Set(LocalDatabaseModel model)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(LocalDatabaseFilename));
			File.WriteAllText(LocalDatabaseFilename, JsonConvert.SerializeObject(model, Formatting.Indented));
		}

		public static void InsertOrUpdateApplicationItem(ApplicationItem item)
		{
			var model = Get();
			// Keyed by license number: an existing entry is replaced whole, so any field not set
			// in item is lost.
			int index = model.Applications.FindIndex(x => x.LicenseNumber == item.LicenseNumber);

			if (index < 0)
				model.Applications.Add(item);
			else
				model.Applications[index] = item;

			Set(model);
		}

		public static void SuspendBackup(string licenseNumber)
		{
			var model = Get();
			// First throws if the license is unknown.
			var item = model.Applications.First(x => x.LicenseNumber == licenseNumber);
			item.BackupType = Constants.GetCbxBackupTypeDatasource[0].Text;		// Sospeso
			item.NextBackupDateTimeUtc = null;
			Set(model);
		}

		public static void Delete(string licenseNumber)
		{
			var model = Get();
			// A license that is not present is not an error.
			model.Applications.RemoveAll(x => x.LicenseNumber == licenseNumber);
			Set(model);
		}
	}
}
