/*
 * Appends one semicolon-separated line per message (timestamp, one-letter type, session id, text)
 * to a per-day log file in the temp folder. The four public Write methods differ only in the type
 * letter. A named mutex serialises appends among processes that use the same name, so several runs
 * can share one file. Write failures are swallowed, so logging never interrupts the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace VELNONOR.Licensing.HASPDriverDeploy
{
    public class FileLogger
    {
        private string _filename;

        public FileLogger()
        {
            ReadConfiguration();
        }

        public void WriteInfo(string sessionId, string content)
        {
            WriteContent(sessionId, content, "I");
        }

        public void WriteError(string sessionId, string content)
        {
            WriteContent(sessionId, content, "E");
        }

        public void WriteSysError(string sessionId, string content)
        {
            WriteContent(sessionId, content, "S");
        }

        public void WriteWarning(string sessionId, string content)
        {
            WriteContent(sessionId, content, "W");
        }

        public void CloseSession(string sessionId)
        { }

        private void WriteContent(string sessionId, string content, string type)
        {
            try
            {
                DateTime now = DateTime.Now;
                string line = $"{now:yyyy-MM-dd HH:mm:ss};{type};{sessionId};{content}";

                string filePath = this.GetDailyFilename(_filename);
                using (var mutex = new Mutex(false, "Licensing Log File"))
                {
                    mutex.WaitOne();
                    File.AppendAllLines(filePath, new List<string> { line });
                    mutex.ReleaseMutex();
                }
            }
            catch (Exception)
            {
                //nada que hacer al no poder escribir una línea al fichero
            }
        }

        private void ReadConfiguration()
        {
            _filename = Path.Combine(Path.GetTempPath(), "HASPDriverDeploy.txt");
        }

        /// <summary>
        /// Inserts the current date before the extension. A path ending in HASPDriverDeploy.txt
        /// becomes one ending in HASPDriverDeploy_yyyyMMdd.txt with today's digits, so each day
        /// starts a new file.
        /// </summary>
        private string GetDailyFilename(string filename)
        {
            string filenameNoExt = Path.GetFileNameWithoutExtension(filename);
            string filenameOnly = Path.GetFileName(filename);
            string extension = Path.GetExtension(filename);

            string dailyFilename = $"{filenameNoExt}_{DateTime.Now:yyyyMMdd}{extension}";

            return filename.Replace(filenameNoExt + extension, dailyFilename);
        }
    }
}
