using Velnonor.Licensing.Core;

namespace Velnonor.Licensing.UI.Models;

/// <summary>
/// Mediator message to open, close or toggle a panel of the main window.
/// </summary>
public class PanelRequest : IRequest
{
    public MainWindowPanels Panel { get; set; }

    public PanelOperation Operation { get; set; }
}
