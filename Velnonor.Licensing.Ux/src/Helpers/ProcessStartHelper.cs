using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Velnonor.Licensing.Sentinel.Diagnostics;

namespace Velnonor.Licensing.Ux.Helpers
{
    /// <summary>
    /// Starts the files shipped beside this library for a transfer through the Sentinel Remote
    /// Update System: the RUS tool and its instructions.
    /// </summary>
    internal static class ProcessStartHelper
    {
        private const string RusToolFileName = "RUS.exe";
        private const string TransferInstructionsFileName = "LicenseTransfer.pdf";

        public static void OpenRUSTool()
        {
            OpenFile(RusToolFileName);
        }

        public static void OpenPdfFile()
        {
            OpenFile(TransferInstructionsFileName);
        }

        private static void OpenFile(string fileName)
        {
            var path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);
            try
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                TraceUtil.TraceIt($"Unable to open {path}: {e.Message}");
            }
        }
    }
}
