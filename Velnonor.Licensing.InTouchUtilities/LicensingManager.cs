/*
 * Reports whether the License Manager app runs by counting processes with its executable name; one
 * shared instance serves every caller.
 */
using System.Diagnostics;

namespace Velnonor.Licensing.InTouchUtilities
{
    public class LicensingManager : ILicensingManager
    {
        /// <summary>
        /// Process name of the License Manager app (its executable without extension).
        /// </summary>
        public const string ProcessName = "Velnonor.Licensing.BackgroundApp";

        private static readonly LicensingManager Instance = new LicensingManager();

        private LicensingManager()
        {
        }

        public static ILicensingManager GetInstance()
        {
            return Instance;
        }

        public bool IsRunning()
        {
            // Each Process is disposed at once because only the count is needed; the array's
            // Length is still valid after that.
            Process[] processes = Process.GetProcessesByName(ProcessName);
            foreach (var process in processes) {
                process.Dispose();
            }

            return processes.Length > 0;
        }
    }
}
