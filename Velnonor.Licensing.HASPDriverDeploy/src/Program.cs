/*
 * Deploys a driver package embedded in this program and reports the outcome as the process exit
 * code. Main parses an optional vendor code and extracts the bundled installer to the temp folder.
 * It compares the installer's file version with the version recorded in the registry, and runs the
 * installer elevated when nothing is recorded, the recorded version is older or unreadable. It
 * then extracts vendor DLLs and deletes the temporary installer, and it restarts a Windows service
 * only when at least one DLL was copied.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace VELNONOR.Licensing.HASPDriverDeploy
{
    internal partial class Program
    {
        /// <summary>
        /// Passed to the extracted installer each time Main decides to install.
        /// </summary>
        private const string installArguments = "-i -fi -kp -fss -nomsg";
        private const string infoArguments = "-chkllm";
        private const string uninstallArguments = "-kp -r -fr -v -purge -nomsg";

        private static FileLogger _logger;
        private static string _sessionId;

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Exit codes: -1 for unrecognised arguments, -2 or -3 when the temp installer path cannot
        /// be built, and -4 when the installer cannot be extracted or a DLL fails to deploy. A
        /// failed install returns the installer's non-zero code, or -1 if it could not start. Any
        /// unexpected exception returns -5, and a successful run returns 0.
        /// </summary>
        private static int Main(string[] args)
        {
            try
            {
                _logger = new FileLogger();
                // A fresh GUID tags every log line of this run, so runs sharing the daily log file
                // can be told apart.
                _sessionId = Guid.NewGuid().ToString();
                _logger.WriteError(_sessionId, $"Parameters: {string.Join(" ", args)}");

                RunOnSilentMode();

                string vendorCode = string.Empty;
                // Any arguments must include -vendorcode, and arguments around it are ignored. For
                // -vendorcode 123 the code becomes 123. A -vendorcode given last with no value
                // leaves it empty, which makes CopyDlls extract every vendor DLL.
                if (args.Any())
                {
                    int index = Array.IndexOf(args, "-vendorcode");
                    if (index != -1)
                    {
                        if (args.Count() > index + 1)
                        {
                            vendorCode = args[index + 1];
                        }
                    }
                    else
                    {
                        _logger.WriteError(_sessionId, "Unknown parameters. Please use -vendorcode <vendorcode>.");
                        return -1;
                    }
                }

                string tempPath = string.Empty;
                try
                {
                    tempPath = Path.GetTempPath();
                }

                catch (System.Security.SecurityException ex)
                {
                    _logger.WriteError(_sessionId, $"Unable to get temp path: {ex.GetType().Name} {ex.Message}");
                    return -2;
                }
                string sourceFilePath = "Velnonor.Licensing.HASPDriverDeploy.Package.haspdinst.exe";

                string destFileName = string.Empty;
                try
                {
                    destFileName = Path.Combine(tempPath, "haspdinst.exe");
                }
                catch(Exception ex)
                {
                    _logger.WriteError(_sessionId, $"Unable to combine temp haspdinst path: {ex.GetType().Name}: {ex.Message}");
                    return -3;
                }

                Extractor extractor = new Extractor(_sessionId, _logger);
                if (extractor.ExtractResource(sourceFilePath, destFileName) != 0)
                {
                    return -4;
                }

                // The extracted file's FileVersion is parsed strictly. A missing or malformed
                // version throws, and the outer catch ends the run with -5.
                var packageVersion = new Version(FileVersionInfo.GetVersionInfo(destFileName).FileVersion);
                _logger.WriteError(_sessionId, $"Installer HASP driver version: {packageVersion}");

                RegistryKey regKey = null;
                try
                {
                    // The key is opened read-only. If opening fails, regKey stays null and the run
                    // is treated as a fresh install.
                    regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Aladdin Knowledge Systems\\HASP\\Driver\\Installer", false);
                }

                catch (Exception ex)
                {
                    _logger.WriteError(_sessionId, $"Unable to get registry key for installed version of the HASP driver: {ex.GetType().Name}: {ex.Message}");
                }

                int resultCode = 0;
                // A key without a DrvPkgVersion value leaves installedVersion at 0.0, so any
                // package version above that installs.
                if (regKey != null)
                {
                    object currentVersion = null;
                    try
                    {
                        currentVersion = regKey.GetValue("DrvPkgVersion");
                    }
                    catch (Exception ex)
                    {
                        _logger.WriteError(_sessionId, $"Unable to get registry key value for installed version of the HASP driver: {ex.GetType().Name}: {ex.Message}. Resuming installation.");
                    }

                    var installedVersion = new Version();

                    try
                    {
                        if (currentVersion != null)
                        {
                            // A value that is not a valid version string throws here and goes to
                            // the catch below as a faulty installation.
                            installedVersion = new Version(currentVersion.ToString());
                            _logger.WriteError(_sessionId, $"Current installed HASP driver version: {installedVersion}");
                        }

                        // If installed version is lower, reinstall en file update
                        if (packageVersion.CompareTo(installedVersion) == 1)
                        {
                            _logger.WriteError(_sessionId, "Installed version lower than installer version. Resuming installation.");
                            resultCode = RunInstallWithArguments(destFileName, installArguments);
                        }
                        else
                        {
                            _logger.WriteError(_sessionId, "Current installed version equal or higher than installer version. Skipping installation.");
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.WriteError(_sessionId, $"Unable to compare with version \"{currentVersion}\". Faulty installation detected, reinstalling.");
                        _logger.WriteError(_sessionId, $"Error details, {ex.GetType().Name}: {ex.Message}.");
                        resultCode = RunInstallWithArguments(destFileName, installArguments);
                    }
                }
                else // No se ha obtenido valor, no hay ninguna instalación previa,
                {
                    _logger.WriteError(_sessionId, "No installed version detected.");
                    resultCode = RunInstallWithArguments(destFileName, installArguments);
                }

                // DLLs are deployed and the installer deleted before the install result is
                // checked, so this happens even when the install failed.
                int copyResult = extractor.CopyDlls(vendorCode);

                extractor.DeleteFile(destFileName);

                if (resultCode != 0)
                {
                    _logger.WriteError(_sessionId, $"Unable to install HASP driver. Code: {resultCode}.");
                    return resultCode;
                }

                _logger.WriteError(_sessionId, $"HASP driver version {packageVersion} installed successfully.");
                // An install failure takes precedence over a DLL failure, which shares -4 with a
                // failed extraction.
                if (copyResult == -1)
                    return -4;

                if (copyResult > 0)
                {
                    RestartService();
                }

                return 0;
            }
            catch (Exception ex)
            {
                _logger.WriteError(_sessionId, $"Failed: {ex.Message}. Stack Trace: {ex.StackTrace}");
                return -5;
            }            
        }

        /// <summary>
        /// Stops the service if it is not already stopped, then starts it, with both waits sharing
        /// one 10-second budget. If stopping takes 3000 ms, the start wait gets 7000 ms. Any
        /// failure, such as a timed-out wait or a service that does not exist, returns -2.
        /// </summary>
        private static int RestartService()
        {
            int retorno = 0;
            ServiceController controlador = new ServiceController("hasplms");
            TimeSpan tiempoEspera = TimeSpan.FromMilliseconds(10000); // 10 segundos

            try
            {
                var tickInicial = Environment.TickCount;
                if (controlador.Status != ServiceControllerStatus.Stopped)
                {
                    controlador.Stop();
                    controlador.WaitForStatus(ServiceControllerStatus.Stopped, tiempoEspera);
                }

                var tickFinal = Environment.TickCount;
                tiempoEspera = TimeSpan.FromMilliseconds(10000 - (tickFinal - tickInicial));

                controlador.Start();
                controlador.WaitForStatus(ServiceControllerStatus.Running, tiempoEspera);
            }
            catch
            {
                retorno = -2;
            }

            return retorno;
        }

        /// <summary>
        /// Starts the installer through the shell with the runas verb so it runs elevated, waits
        /// for it to exit and returns its exit code. With shell execution, the bare file name is
        /// looked up in WorkingDirectory. Any failure to start, such as a declined elevation
        /// prompt, returns -1.
        /// </summary>
        private static int RunInstallWithArguments(string filepath, string args)
        {
            try
            {
                var p = Process.Start(new ProcessStartInfo(Path.GetFileName(filepath), args)
                {
                    WorkingDirectory = Path.GetDirectoryName(filepath),
                    UseShellExecute = true,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    Verb = "runas",
                });
                p.WaitForExit();

                return p.ExitCode;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
