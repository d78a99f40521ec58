/*
 * Starts Serilog with a daily-rolling log under Logs next to the executable, then runs the backup
 * scheduler as a Windows service.
 */
using Serilog;
using System.IO;
using System.ServiceProcess;

namespace CloudDataRecoveryService
{
	static class Program
	{
		static void Main()
		{
			Log.Logger = new LoggerConfiguration()
				.WriteTo.File(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Logs", "CloudDataRecoveryService.log"), rollingInterval: RollingInterval.Day)
				.CreateLogger();

			ServiceBase.Run(new BackupSchedulerService());
		}
	}
}
