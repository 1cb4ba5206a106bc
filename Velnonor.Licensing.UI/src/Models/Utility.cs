/*
 * Enumerations for window panels, license key kinds, and requests to open, close or toggle a
 * panel.
 */
namespace Velnonor.Licensing.UI.Models;

public enum MainWindowPanels
{
    Notifications,
    Settings,
}

public enum LicenseModelHaspType
{
    ProductKey,
    Dongle
}

public enum PanelOperation
{
    Open,
    Close,
    Toggle
}
