/*
 * Reports whether the app client is running, or checks within a timeout.
 */
using System;

namespace Velnonor.Licensing.Server.Monitors;

///<exclude/>
interface IAppManagerClientMonitor
{
    bool IsAppClientRunning { get; }
    bool CheckIfManagerIsRunning(TimeSpan timeout);
}
