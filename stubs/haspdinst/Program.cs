// Stand-in for the Sentinel driver package installer haspdinst.exe (not served), which 004 embeds
// and runs with "-i -fi -kp -fss -nomsg". It prints its arguments; an install (-i) records its own
// file version as the installed driver package (HKLM ...\HASP\Driver\Installer, DrvPkgVersion), which
// 004 reads on its next run; a removal (-r) deletes that record. No driver or service is installed.
using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.Win32;

namespace haspdinst
{
    internal static class Program
    {
        private const string InstallerKey = @"SOFTWARE\Aladdin Knowledge Systems\HASP\Driver\Installer";

        private static int Main(string[] args)
        {
            Console.WriteLine("haspdinst " + string.Join(" ", args));
            if (args.Contains("-i"))
            {
                string version = FileVersionInfo.GetVersionInfo(typeof(Program).Assembly.Location).FileVersion;
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallerKey))
                {
                    key.SetValue("DrvPkgVersion", version);
                }
                Console.WriteLine("Driver package " + version + " installed.");
            }
            else if (args.Contains("-r"))
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(InstallerKey, true))
                {
                    key?.DeleteValue("DrvPkgVersion", false);
                }
                Console.WriteLine("Driver package removed.");
            }
            return 0;
        }
    }
}
