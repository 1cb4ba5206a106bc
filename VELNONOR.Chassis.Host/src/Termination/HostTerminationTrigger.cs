/*
 * Stops the host and sets the process exit code, zero by default, which the process reports when
 * it exits normally.
 */
using System;
using VELNONOR.Chassis.Host.Contracts.Termination;
using Microsoft.Extensions.Hosting;

namespace VELNONOR.Chassis.Host.Termination
{
    internal class HostTerminationTrigger : IHostTerminationTrigger
    {
        private readonly IHostApplicationLifetime _appLifetime;

        public HostTerminationTrigger(IHostApplicationLifetime appLifetime)
        {
            _appLifetime = appLifetime;
        }

        public void Terminate(int exitCode = 0)
        {
            Environment.ExitCode = exitCode;
            // Returns without waiting, while shutdown continues asynchronously.
            _appLifetime.StopApplication();
        }
    }
}
