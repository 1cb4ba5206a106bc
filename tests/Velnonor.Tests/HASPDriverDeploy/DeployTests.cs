/*
 * Runs the HASP driver deploy executable as a separate process and checks its exit code and log.
 * Each test gets its own temp folder, deleted with everything in it afterwards. TMPDIR and
 * MONO_REGISTRY_PATH both point into that folder, so runs inside one test share installed state
 * and runs in different tests do not. Run finds the executable next to the test build and waits at
 * most 60 seconds for it to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Velnonor.Tests.HASPDriverDeploy
{
    // Runs the built net48 exe under Mono with its own temp folder (the log and the extracted
    // installer) and its own Mono registry, as the README's command does.
    public class DeployTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("haspdeploy").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        private int Run(string args)
        {
            var bin = new DirectoryInfo(AppContext.BaseDirectory);
            var root = bin;
            // Walks up from the test output folder until it reaches the folder that holds the
            // deploy project.
            while (!Directory.Exists(Path.Combine(root.FullName, "Velnonor.Licensing.HASPDriverDeploy")))
                root = root.Parent;
            // The build configuration is read from the test output path. For example,
            // …/bin/Debug/net8.0/ gives Debug, so the executable is looked for under
            // Velnonor.Licensing.HASPDriverDeploy/bin/Debug/net48.
            string exe = Path.Combine(root.FullName, "Velnonor.Licensing.HASPDriverDeploy", "bin", bin.Parent.Name, "net48", "Velnonor.Licensing.HASPDriverDeploy.exe");
            var psi = new ProcessStartInfo("mono", $"\"{exe}\" {args}") { WorkingDirectory = _dir, RedirectStandardOutput = true };
            psi.Environment["TMPDIR"] = _dir;
            psi.Environment["MONO_REGISTRY_PATH"] = Path.Combine(_dir, "registry");
            using var p = Process.Start(psi);
            // Standard output is read to the end before waiting. Otherwise a full output pipe
            // could block the child so that it never exits.
            p.StandardOutput.ReadToEnd();
            Assert.True(p.WaitForExit(60000));
            return p.ExitCode;
        }

        /// <summary>
        /// Single requires exactly one log file in the folder, including when a test runs the
        /// executable twice.
        /// </summary>
        private string Log() => File.ReadAllText(Directory.GetFiles(_dir, "HASPDriverDeploy_*.txt").Single());

        [Fact]
        public void VendorCode_InstallsThePackageAndDeploysTheLibrary()
        {
            Assert.Equal(0, Run("-vendorcode 12345"));
            string log = Log();
            Assert.Contains("Installer HASP driver version: 8.0.0.0", log);
            Assert.Contains("No installed version detected.", log);
            Assert.Contains("DLL Velnonor.Licensing.HASPDriverDeploy.Package.haspvlib_12345.dll deployed.", log);
            Assert.Contains("HASP driver version 8.0.0.0 installed successfully.", log);
            // The extracted installer must have been removed from the folder once the install
            // succeeded.
            Assert.False(File.Exists(Path.Combine(_dir, "haspdinst.exe")));
        }

        [Fact]
        public void SecondRun_SkipsTheInstalledVersionAndTheDeployedLibrary()
        {
            // The first run installs and deploys into this test's registry and folder. The second
            // run must then find both already there.
            Run("-vendorcode 12345");
            Assert.Equal(0, Run("-vendorcode 12345"));
            string log = Log();
            Assert.Contains("Current installed HASP driver version: 8.0.0.0", log);
            Assert.Contains("Current installed version equal or higher than installer version. Skipping installation.", log);
            Assert.Contains("haspvlib_12345.dll detected. Skipping deployment.", log);
        }

        [Fact]
        public void OtherVendorCode_DeploysNoLibrary()
        {
            Assert.Equal(0, Run("-vendorcode 99999"));
            // With this vendor code the log has no "deployed." line at all, so no library was
            // deployed.
            Assert.DoesNotContain("deployed.", Log());
        }

        [Fact]
        public void ArgumentsWithoutVendorCode_ReturnMinusOne()
        {
            Assert.Equal(255, Run("-silent")); // -1 as an 8-bit exit status
            Assert.Contains("Unknown parameters. Please use -vendorcode <vendorcode>.", Log());
        }
    }
}
