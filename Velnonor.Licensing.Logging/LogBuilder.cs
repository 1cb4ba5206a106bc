using System.IO;
using Serilog;

namespace Velnonor.Licensing.Logging
{
    public static class LogBuilder
    {
        /// <summary>
        /// Sends every logger from Log.For to a daily rolling file in the given folder
        /// (log-yyyyMMdd.txt), keeping the last 31 files.
        /// </summary>
        public static void AddLogging(string logFolder)
        {
            Directory.CreateDirectory(logFolder);

            var previous = Serilog.Log.Logger;
            Serilog.Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .Enrich.FromLogContext()
                .WriteTo.File(
                    Path.Combine(logFolder, "log-.txt"),
                    rollingInterval: RollingInterval.Day,
                    retainedFileCountLimit: 31,
                    shared: true,
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] [{SourceContext}] {Message:lj}{NewLine}{Exception}")
                .CreateLogger();

            (previous as System.IDisposable)?.Dispose();
        }
    }
}
