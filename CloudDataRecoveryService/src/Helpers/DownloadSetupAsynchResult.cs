/*
 * Success flag, message and the file path of a setup.
 */
namespace CloudDataRecoveryService.Helpers
{
	public class DownloadSetupAsynchResult
	{
		public bool Success { get; set; }
		public string Message { get; set; }
		public string SetupPathFileName { get; set; }
	}
}
