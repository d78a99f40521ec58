/*
 * Runs Firebird's nbackup tool from the configured bin directory and queries the server version
 * through the services API. Credentials come from the FirebirdConnectionString setting; only the
 * version query uses the configured host. After nbackup runs, runNBackup throws if the expected
 * output file is absent.
 */
using CloudDataRecoveryService.Common;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CloudDataRecoveryService.Helpers
{
	/// <summary>
	/// Server Firebird (host delle impostazioni, credenziali del setting FirebirdConnectionString) e il suo nbackup.
	/// </summary>
	public class FirebirdProvider
	{
		private readonly string host;
		private readonly string binDirectory;

		public FirebirdProvider(string host, string binDirectory)
		{
			this.host = host;
			this.binDirectory = binDirectory;
		}

		public FBVersion GetVersion()
		{
			// The setting's data source is replaced by the configured host, and only the major and
			// minor versions are kept.
			var connectionString = new FbConnectionStringBuilder(Constants.GetFirebirdConnectionString()) { DataSource = host };
			Version version = FbServerProperties.ParseServerVersion(new FbServerProperties(connectionString.ToString()).GetServerVersion());

			return new FBVersion() { MajorVersion = version.Major, MinorVersion = version.Minor };
		}

		public void Backup(int level, string databaseFileName, string backupFileName)
		{
			var connectionString = new FbConnectionStringBuilder(Constants.GetFirebirdConnectionString());
			// -B takes the level: 0 copies the whole database, 1 only the pages changed since the
			// last level 0.
			runNBackup($"-U \"{connectionString.UserID}\" -P \"{connectionString.Password}\" -B {level} \"{databaseFileName}\" \"{backupFileName}\"", backupFileName);
		}

		/// <summary>
		/// Unisce i backup (livello 0, poi i successivi) in un nuovo file di database.
		/// </summary>
		public void Restore(string databaseFileName, IEnumerable<string> backupFileNames)
		{
			// Files go on the command line in the given order, which must be level 0 and then
			// increasing levels.
			runNBackup($"-R \"{databaseFileName}\" " + string.Join(" ", backupFileNames.Select(x => $"\"{x}\"")), databaseFileName);
		}

		private void runNBackup(string arguments, string outputFileName)
		{
			Utils.ProcessWaitForExit(Path.Combine(binDirectory, "nbackup"), arguments);

			if (!File.Exists(outputFileName))
				throw new Exception($"nbackup non ha creato il file {outputFileName}. Controllare il log.");
		}

		public class FBVersion
		{
			public int MajorVersion { get; set; }
			public int MinorVersion { get; set; }
		}
	}
}
