/*
 * Configures a daily-rolling Serilog file log under the app's Logs folder, then runs the main form
 * until it closes.
 */
using Serilog;
using System;
using System.IO;
using System.Windows.Forms;

namespace CloudDataRecovery
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Log.Logger = new LoggerConfiguration()
                .WriteTo.File(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "CloudDataRecovery.log"), rollingInterval: RollingInterval.Day)
                .CreateLogger();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
            // Flushes buffered log events once the form is gone.
            Log.CloseAndFlush();
        }
    }
}
