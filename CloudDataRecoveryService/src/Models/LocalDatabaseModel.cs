/*
 * Contents of the local settings JSON. The initializers give a new model, or JSON that omits these
 * properties, empty Firebird settings and an empty program list instead of null.
 */
using System.Collections.Generic;

namespace CloudDataRecoveryService.Models
{
	public class LocalDatabaseModel
	{
		public string ApiKey { get; set; }
		public string WorkingSpaceDirectory { get; set; }
		public FirebirdConfiguration FirebirdConfiguration { get; set; } = new FirebirdConfiguration();
		public List<ApplicationItem> Applications { get; set; } = new List<ApplicationItem>();
	}

	public class FirebirdConfiguration
	{
		public string Host { get; set; }
		public string BinDirectory { get; set; }
		public string FBMajorVersion { get; set; }
		public string FBMinorVersion { get; set; }
	}
}
