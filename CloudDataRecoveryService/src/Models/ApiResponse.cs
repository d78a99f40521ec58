/*
 * Reply envelope: Status false means failure, and Message explains it.
 */
namespace CloudDataRecoveryService.Models
{
	public class ApiResponse<T>
	{
		public bool Status { get; set; }
		public string Message { get; set; }
		public T Response { get; set; }
	}
}
