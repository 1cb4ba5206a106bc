/*
 * Copies resources embedded in this assembly out to disk, logging failures under the session id
 * given to the constructor. ExtractResource writes one resource to a file path. CopyDlls scans
 * every resource name for vendor DLLs and extracts the matching ones into the shared folder under
 * Program Files (x86) through ExtractResource. DeleteFile removes a file, retrying a bounded
 * number of times.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading;

namespace VELNONOR.Licensing.HASPDriverDeploy
{
    class Extractor
    {
        private readonly string _sessionId;
        private readonly FileLogger _logger;

        public Extractor(string sessionId, FileLogger logger)
        {
            _sessionId = sessionId;
            _logger = logger;
        }

        /// <summary>
        /// Returns 0 on success, or -1 after logging on any exception. An existing file is deleted
        /// first. A resource name missing from the assembly yields a null stream, and reading its
        /// Length then throws into the catch.
        /// </summary>
        public int ExtractResource(string resource, string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                using (Stream stm = GetType().Assembly.GetManifestResourceStream(resource))
                {
                    byte[] ba = new byte[(int)stm.Length];
                    stm.Read(ba, 0, ba.Length);
                    File.WriteAllBytes(path, ba);
                }
                return 0;
            }
            catch (Exception ex)
            {
                _logger.WriteError(_sessionId, "Unable to extract " + resource + " to folder " + path + ". " + ex.GetType().Name + " " + ex.Message);
                return -1;
            }
        }

        /// <summary>
        /// Returns the number of DLLs extracted, or -1 at the first failed extraction, which leaves
        /// later resources unprocessed. A DLL already present in the folder is skipped whatever the
        /// vendor code, and an empty vendorCode extracts every match.
        /// </summary>
        public int CopyDlls(string vendorCode)
        {
            int copiedDlls = 0;

            var resources = GetType().Assembly.GetManifestResourceNames();
            foreach (var resource in resources)
            {
                // For a resource name ending in haspvlib_123.dll, group 0 is haspvlib_123.dll, the
                // target file name, and group 3 is 123, the part compared to vendorCode.
                var dll = Regex.Match(resource, @"((haspvlib_)(\d+)(.dll))");
                if (dll.Success)
                {
                    if (!File.Exists($@"C:\Program Files (x86)\Common Files\Aladdin Shared\HASP\{dll.Groups[0]}"))
                    {
                        if (vendorCode.Equals(dll.Groups[3].Value) || string.IsNullOrEmpty(vendorCode)) // Copy if vendor matches or is empty
                        {
                            if (ExtractResource(resource, $@"C:\Program Files (x86)\Common Files\Aladdin Shared\HASP\{dll.Groups[0]}") != 0)
                            {
                                _logger.WriteError(_sessionId, "Unable to deploy DLL " + resource + ".");
                                return -1;
                            }
                            else
                            {
                                _logger.WriteError(_sessionId, "DLL " + resource + " deployed.");
                                copiedDlls++;
                            }
                        }
                    }
                    else
                    {
                        _logger.WriteError(_sessionId, "DLL " + resource + " detected. Skipping deployment.");
                    }
                }
            }

            return copiedDlls;
        }

        /// <summary>
        /// A successful delete ends the loop at the next existence check. A locked file gets three
        /// failed attempts with a five-second pause after each, about 15 seconds in all, and then
        /// stays in place with only log entries.
        /// </summary>
        internal void DeleteFile(string filePath)
        {
            int intentosEliminarFichero = 0;
            try
            {
                while (File.Exists(filePath) && intentosEliminarFichero < 3)
                {
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch (Exception ex)
                    {
                        _logger.WriteError(_sessionId, $"Unable to delete temporary files. {ex.GetType().Name} {ex.Message}");
                        Thread.Sleep(5000);
                        intentosEliminarFichero++;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.WriteError(_sessionId, $"Unable to access temporary files. {ex.GetType().Name} {ex.Message}");
            }
        }
    }
}
