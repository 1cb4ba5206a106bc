/*
 * Identifies which role a licensing setting belongs to: service, manager or client.
 */
namespace Velnonor.Licensing.Core.LicensingSettings
{
    public enum LicensingSettingType
    {
        Service,
        Manager,
        Client
    }
}
