/*
 * Restarts a Windows service, with one shared timeout for the whole stop-and-start cycle.
 */
using System;
using System.ServiceProcess;

namespace CloudDataRecovery
{
    public static class WindowsServiceHelper
    {
        /// <summary>
        /// Ferma e riavvia il servizio Windows entro il timeout.
        /// </summary>
        public static void Restart(string serviceName, int timeoutMilliseconds)
        {
            using (var service = new ServiceController(serviceName))
            {
                // The timeout is one budget: start gets what stop left. For example, 30000 ms with
                // a 12000 ms stop leaves 18000 ms, and a spent budget gives 0. WaitForStatus
                // throws when its wait expires.
                int start = Environment.TickCount;
                if (service.Status != ServiceControllerStatus.Stopped)
                {
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(timeoutMilliseconds));
                }

                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMilliseconds(Math.Max(0, timeoutMilliseconds - (Environment.TickCount - start))));
            }
        }
    }
}
