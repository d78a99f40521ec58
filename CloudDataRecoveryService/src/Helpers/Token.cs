/*
 * Bearer token serialized to JSON for the hub upload call.
 */
namespace CloudDataRecoveryService.Helpers
{
	public class Token
	{
		public string access_token { get; set; }
	}
}
