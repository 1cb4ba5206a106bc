/*
 * Lists the application pages a NavigationRequest can target. Values are implicit, so inserting a
 * member shifts the numbers of every member after it.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public enum AppPage
    {
        HomePage,
        Licenses,
        ActivateLicense,
        OfflineActivationStep1,
        OfflineActivationStep2,
        OfflineActivationStep3,
        TransferLicense,
        Malfunction,
        ActivationSuccess,
        ActivationProgress,
        NetworkConfiguration,
        ClientMachineSetup,
        RemoteMachineSetup
    }
}
