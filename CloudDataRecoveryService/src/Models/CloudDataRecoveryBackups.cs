/*
 * Request and reply shapes for listing a license's cloud backups. Level 0 is a full backup that
 * recovery pairs with a later increment; DatabaseManagerHelper ignores entries marked Deleted.
 */
using System;
using System.Collections.Generic;

namespace CloudDataRecoveryService.Models
{
	public class GetCloudDataRecoveryBackupsRequest
	{
		public int? Year { get; set; }
		public string LicenseNumber { get; set; }
	}

	public class ApiResponseCloudDataRecoveryBackups : ApiResponse<List<CloudDataRecoveryBackup>>
	{
	}

	public class CloudDataRecoveryBackup
	{
		public int Id { get; set; }
		public string LicenseNumber { get; set; }
		public string FileName { get; set; }
		public DateTime BackupDateTimeUtc { get; set; }
		public int Level { get; set; }
		public long KBSize { get; set; }
		public bool Deleted { get; set; }
	}
}
