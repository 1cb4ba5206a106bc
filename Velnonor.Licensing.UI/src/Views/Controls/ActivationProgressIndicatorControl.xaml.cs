using System.Windows.Controls;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for ActivationProgressIndicatorControl.xaml
/// </summary>
public partial class ActivationProgressIndicatorControl : UserControl
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="ActivationProgressIndicatorControl"/> class.
    /// </summary>
    public ActivationProgressIndicatorControl()
    {
        // Loads the XAML layout; the control has no code-side state, so everything it shows comes
        // from markup and bindings.
        this.InitializeComponent();
    }
    #endregion
}
