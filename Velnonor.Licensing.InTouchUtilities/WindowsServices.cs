using System.ComponentModel;
using System.Diagnostics;
using Velnonor.Licensing.Logging;

namespace Velnonor.Licensing.InTouchUtilities
{
    public static class WindowsServices
    {
        /// <summary>
        /// Windows service name of the Licensing Service.
        /// </summary>
        public const string LicensingServiceName = "licensing.service";

        /// <summary>
        /// Starts the Licensing Service through the service control manager, asking the user for
        /// administrator rights, and waits for the request to end.
        /// </summary>
        public static void StartLicensingServiceAsAdmin()
        {
            var startInfo = new ProcessStartInfo("sc.exe", $"start {LicensingServiceName}") {
                Verb = "runas",
                UseShellExecute = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };

            try {
                using var process = Process.Start(startInfo);
                process?.WaitForExit();
            }
            catch (Win32Exception e) {
                // Raised when the user declines the elevation prompt.
                Log.For(typeof(WindowsServices)).Here(e).Warning(e, "The Licensing Service was not started as administrator");
            }
        }
    }
}
