using System;
using System.IO;

namespace Velnonor.Licensing.Logging
{
    /// <summary>
    /// Folders of the licensing data, under the machine's common application data folder.
    /// Logs sit beside the root, one folder per component.
    /// </summary>
    public static class LicensingFolder
    {
        private static readonly string CompanyFolder =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Velnonor");

        public static string RootFolder => Path.Combine(CompanyFolder, "Licensing");

        public static string LogFolder => Path.Combine(CompanyFolder, "Logs");

        public static string LogFolderService => Path.Combine(LogFolder, "LicensingService");
    }
}
