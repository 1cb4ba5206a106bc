/*
 * Enumerates the application pages used for navigation and the ways a target can be highlighted.
 */
namespace Velnonor.Licensing.Core.Mediator.Requests
{
    public enum AppPage
    {
        Licenses,
        ActivateLicense,
        NetworkConfiguration,
        TransferLicense,
        Malfunction,
        ActivationSuccess,
        ActivationProgress
    }

    public enum HighlightMethod
    {
        None,
        Border
    }
}
