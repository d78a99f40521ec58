using Serilog;
using System;
using System.IO;
using System.ServiceProcess;

namespace CloudDataRecoveryService
{
	static class Program
	{
		static void Main()
		{
			Log.Logger = new LoggerConfiguration()
				.WriteTo.File(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "CloudDataRecoveryService.log"), rollingInterval: RollingInterval.Day)
				.CreateLogger();

			ServiceBase.Run(new BackupSchedulerService());
		}
	}
}
