using System.Windows.Controls;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for KeyTransferView.xaml
/// </summary>
public partial class KeyTransferView : UserControl
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the 
    /// <see cref="KeyTransferView"/> class.
    /// </summary>
    public KeyTransferView()
    {
        // Loads the view from XAML; its content comes from markup and bindings.
        this.InitializeComponent();
    }

    #endregion
}
