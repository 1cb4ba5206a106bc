/*
 * Starts the licensing service as a Windows service that hosts an ASP.NET Core app on loopback
 * over HTTP/2, with a client certificate required. Main exits if another process with the same
 * executable name is running. It then sets up logging and the handler for unhandled exceptions,
 * clears old settings and moves old log files. Next it builds and runs the host, logs startup time
 * and memory use, and blocks until the host stops. The server certificate is loaded once during
 * web host configuration and is also the reference for accepting client certificates.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Velnonor.Licensing.Logging;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Velnonor.Licensing.Communications;
using Velnonor.Licensing.Communications.Properties;
using System.Net;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Server.Kestrel.Https;

namespace Velnonor.Licensing.Server
{
    /// <summary>
    /// Entry point for the Licensing Service.
    /// </summary>
    public class Program
    {
        internal const string AppName = "Licensing Service";

        /// <summary>
        /// Entry point.
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        public static void Main(string[] args)
        {
            // The count includes this process. For an entry assembly named "App.Server.dll" the
            // lookup name is "App.Server", so a second running instance makes this one kill itself
            // before logging starts.
            if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location)).Length > 1)
            {
                Process.GetCurrentProcess().Kill();
            }

            // Taken before logging setup and cleanup, so the startup time reported later includes
            // both.
            DateTime startupDateTime = DateTime.UtcNow;

            // Enable logging ASAP so we can see what is happening on startup
            LogBuilder.AddLogging(LicensingFolder.LogFolderService);
            Log.For<Program>().Information("Service starting");

            // Registered after logging exists, so the handler has somewhere to write.
            PrepareToCatchExceptions();

            CleanupOldSettings();

            // Build runs the host configuration, including certificate loading. It sits outside
            // the try, so an exception here is not handled by the catch below.
            var host = CreateHostBuilder(args).Build();

            try {
                // The end time is taken when RunAsync hands back its task, not when that task
                // completes.
                Task run = host.RunAsync();
                DateTime startupDateTimeComplete = DateTime.UtcNow;

                RegisterServiceVitalSigns(startupDateTime, startupDateTimeComplete);

                // Then wait for the service to finish ... which means the service has to been explicitly stopped
                run.Wait();
                Log.For<Program>().Information("Service stopping");
                CleanupExternalLicenseManagerProcesses();
            }
            catch (Exception e) {
                // Failures of the running host reach here through Wait, usually wrapped in an
                // AggregateException.
                Log.For<Program>().Here(e).Error(e, "Unhandled exception, service stopping");
            }
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
            .UseWindowsService()
            .ConfigureWebHostDefaults(webBuilder => {
                // Loaded once and captured by both the certificate validation callback and the
                // ServerCertificate assignment.
                var serverCert = GetServerCertificate();

                webBuilder.ConfigureKestrel(options => {
                    options.ConfigureHttpsDefaults(opt => {
                        opt.ClientCertificateMode = ClientCertificateMode.RequireCertificate;
                        // The chain and policy error arguments are discarded. A client certificate
                        // is accepted when its Issuer string exactly equals the server
                        // certificate's Issuer string.
                        opt.ClientCertificateValidation = (certificate, _, _) => {
                            return certificate.Issuer == serverCert.Issuer;
                        };
                        opt.ServerCertificate = serverCert;
                    });
                    options.Listen(IPAddress.Parse("127.0.0.1"), 4550, listenOptions => {
                        listenOptions.Protocols = HttpProtocols.Http2;
                        listenOptions.UseHttps();
                    });
                });

                webBuilder.UseStartup<Startup>();
            });

        private static X509Certificate2 GetServerCertificate()
        {
            // Both the PFX bytes and its password come from embedded resources, read through
            // DataManager.
            return new X509Certificate2(
                            DataManager.ServerGetBytes(Resources.server_pfx),
                            DataManager.ServerGetString(Resources.server_pfx_key));
        }

        private static void PrepareToCatchExceptions()
        {
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;
        }

        private static void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Only non-terminating exceptions are logged. One that ends the process leaves no
            // entry here.
            if (!e.IsTerminating) {
                if (e.ExceptionObject is Exception exception) {
                    Log.For<Program>().Error(exception, "Unhandled Exception"
                    );
                }
            }
        }

        private static void RegisterServiceVitalSigns(DateTime startupDateTime, DateTime startupDateTimeComplete)
        {
            // Truncated to whole milliseconds, e.g. 1250.7 ms becomes 1250.
            int startupTime = (int)(startupDateTimeComplete - startupDateTime).TotalMilliseconds;
            int startupAbnormalTime = 30000; // 30 seconds

            Log.For<Program>().Debug("Startup Time [{time}]", startupTime);

            // A startup of 30000 ms or more counts as abnormal, e.g. 31000 logs a warning.
            if (startupTime >= startupAbnormalTime) {
                Log.For<Program>().Warning("Startup Time Abnormal [{time}]", startupTime);
            }

            long memoryUsage = Environment.WorkingSet;
            // Passing false reads the managed heap size without forcing a collection first.
            long managedMemoryUsage = GC.GetTotalMemory(false);

            // 200 MB is 209,715,200 bytes. The managed limit of 100 MB is 104,857,600 bytes.
            long memoryUsageNormal = 200 * 1024 * 1024; // 200 MB
            long managedMemoryUsageNormal = 100 * 1024 * 1024; // 100 MB

            Log.For<Program>().Debug("Physical Memory Usage [{bytes}]", memoryUsage);
            Log.For<Program>().Debug("Managed Memory Usage [{bytes}]", managedMemoryUsage);

            if (memoryUsage >= memoryUsageNormal) {
                Log.For<Program>().Warning("Physical Memory Usage Abnormal [{bytes}]", memoryUsage);
            }

            if (managedMemoryUsage >= managedMemoryUsageNormal) {
                Log.For<Program>().Warning("Managed Memory Usage Abnormal [{bytes}]", managedMemoryUsage);
            }
        }

        /// <summary>
        /// Temporary to avoid having a dirty cache after upgrading from an older version
        /// </summary>
        private static void CleanupOldSettings()
        {
            try {
                var oldAppFolder = Path.Combine(LicensingFolder.RootFolder, AppName);
                if (Directory.Exists(oldAppFolder)) {
                    var oldSettingsFile = Path.Combine(oldAppFolder, "ServerSettings.json");
                    File.Delete(oldSettingsFile);
                    // The delete is not recursive. If anything besides the settings file remains,
                    // it throws and the catch logs a warning.
                    Directory.Delete(oldAppFolder);
                }
            }
            catch (Exception e) {
                Log.For<Program>().Here(e).Warning(e, "Error while removing from old Service settings");
            }

            // Temporary to avoid having repeated log files after upgrading from an older version
            // We need to preserver old log files for ui, app manager, and windows service
            try {
                var oldLogFolder = Path.Combine(LicensingFolder.RootFolder, "Logs");
                // Resolves to a Logs folder beside RootFolder, one level up, not inside it.
                var newLogFolder = Path.Combine(LicensingFolder.RootFolder, @"..\Logs");

                if (Directory.Exists(oldLogFolder)) {
                    foreach (var componentFolder in Directory.GetDirectories(oldLogFolder)) {
                        var newDestinationFolder = Path.Combine(newLogFolder, Path.GetFileName(componentFolder));

                        if (!Directory.Exists(newDestinationFolder)) {
                            Directory.CreateDirectory(newDestinationFolder);
                        }

                        var componentLogFiles = Directory.GetFiles(componentFolder);

                        foreach (var file in componentLogFiles) {
                            var newFileName = Path.Combine(newDestinationFolder, Path.GetFileName(file));
                            var filenameAlreadyExists = File.Exists(newFileName);
                            if (filenameAlreadyExists) {
                                // A name clash gets six hex characters from a new GUID, e.g.
                                // service.log becomes service_3f9a1c.log, so existing files are
                                // kept.
                                var changedFilename = Path.GetFileNameWithoutExtension(file)
                                    + "_"
                                    + Guid.NewGuid().ToString("N").Substring(0, 6)
                                    + Path.GetExtension(file);

                                newFileName = Path.Combine(newDestinationFolder, changedFilename);
                            }

                            File.Move(file, newFileName);
                        }
                    }

                    // Runs only after every file has moved. A failed move skips this, so the old
                    // folder and any unmoved files remain for the next start.
                    Directory.Delete(oldLogFolder, true);
                }
            }
            catch (IOException) {
                // IOException is logged without its details. Other exceptions are logged with the
                // exception.
                Log.For<Program>().Warning("One or more log files weren't moved from the old folders to the new ones");
            }
            catch (Exception e){
                Log.For<Program>().Here(e).Warning(e, "Error while moving log files from the old folders to the new ones");
            }
        }

        private static void CleanupExternalLicenseManagerProcesses()
        {
            // Processes named hasp_rt are only logged by ID, and none of them is stopped.
            Process[] processes = Process.GetProcessesByName("hasp_rt");
            foreach (var process in processes) {
                Log.For<Program>().Information("HASP External License Manager found [{pid}]", process.Id);
            }
        }
    }
}
