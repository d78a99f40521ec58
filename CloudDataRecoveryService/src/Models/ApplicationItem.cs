/*
 * One program scheduled for cloud backup, stored in the local settings JSON and found by
 * LicenseNumber. The next backup time is set to null when its backups are suspended.
 */
using System;

namespace CloudDataRecoveryService.Models
{
	public class ApplicationItem
	{
		public string LicenseNumber { get; set; }
		public string VatNumber { get; set; }
		public string Prefix { get; set; }		// chiave di Constants.GetRegistryKey e GetDownloadPrefixFilename
		public string Name { get; set; }
		public DateTime? LastBackupDateTimeUtc { get; set; }
		public DateTime? NextBackupDateTimeUtc { get; set; }
		public string BackupType { get; set; }		// testo di Constants.GetCbxBackupTypeDatasource
		public int BackupTime { get; set; }		// ora, Constants.GetCbxBackupTimeDatasource
		public int BackupDayOfWeek { get; set; }		// Constants.GetCbxBackupDayOfWeekDatasource
	}
}
