/*
 * Lets a caller set whether the app client is running.
 */
namespace Velnonor.Licensing.Server.Monitors;

interface IAppManagerClientPublisher
{
    void SetAppClientIsRunningState(bool isRunning);
}
