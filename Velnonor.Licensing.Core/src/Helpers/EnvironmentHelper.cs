/*
 * Supplies the machine name. GetComputerName runs on the first read and its result is kept in
 * _machineName, so later reads skip the native call.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Velnonor.Licensing.Core.Helpers
{
    public static class EnvironmentHelper
    {
        private static string _machineName;

        /// <summary>
        /// Members take values by position from zero, matching the native name-type numbers, so
        /// ComputerNameDnsHostname passes 1. Inserting or reordering members changes which name the
        /// native call returns.
        /// </summary>
        private enum COMPUTER_NAME_FORMAT
        {
            ComputerNameNetBIOS,
            ComputerNameDnsHostname,
            ComputerNameDnsDomain,
            ComputerNameDnsFullyQualified,
            ComputerNamePhysicalNetBIOS,
            ComputerNamePhysicalDnsHostname,
            ComputerNamePhysicalDnsDomain,
            ComputerNamePhysicalDnsFullyQualified,
            ComputerNameMax
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "GetComputerNameEx")]
        static extern bool GetComputerNameEx(COMPUTER_NAME_FORMAT NameType, StringBuilder lpBuffer, ref uint size);

        public static string MachineName
        {
            get
            {
                if (_machineName == null)
                    _machineName = GetComputerName();
                return _machineName;
            }
        }

        /// <summary>
        /// Asks for the DNS host name, upper-cased. Off Windows, or if the native call fails, it falls
        /// back to Environment.MachineName as returned, without upper-casing.
        /// </summary>
        private static string GetComputerName()
        {
            // The size argument goes in by ref carrying the 260-character capacity. A name that
            // does not fit makes the native call return false, so the fallback is used.
            var strBuff = new StringBuilder(260);
            var maxLength = 260u;
            if (!OperatingSystem.IsWindows() || !GetComputerNameEx(COMPUTER_NAME_FORMAT.ComputerNameDnsHostname, strBuff, ref maxLength))
                return Environment.MachineName;
            return strBuff.ToString().ToUpper();
        }
    }
}
