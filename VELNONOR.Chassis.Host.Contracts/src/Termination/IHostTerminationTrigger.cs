/*
 * A contract for ending the host with an exit code, which is zero when omitted.
 */
namespace VELNONOR.Chassis.Host.Contracts.Termination
{
    public interface IHostTerminationTrigger
    {
        void Terminate(int exitCode = 0);
    }
}
