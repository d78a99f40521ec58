/*
 * Plain result holders pairing a success flag with a message or an error message.
 */
namespace CloudDataRecovery
{
    public class AsynchTaskResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    public class BackupResult
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
    }
}
