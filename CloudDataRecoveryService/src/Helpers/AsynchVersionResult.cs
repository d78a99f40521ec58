/*
 * Success flag, message and untyped payload; GetFBVersion puts FBVersion in Data.
 */
namespace CloudDataRecoveryService.Helpers
{
	public class AsynchVersionResult
	{
		public bool Success { get; set; }
		public string Message { get; set; }
		public object Data { get; set; }
	}
}
