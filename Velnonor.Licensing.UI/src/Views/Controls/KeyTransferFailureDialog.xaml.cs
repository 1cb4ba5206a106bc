using VELNONOR.Presentation.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for KeyTransferFailureDialog.xaml
/// </summary>
public partial class KeyTransferFailureDialog : PromptDialog
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="KeyTransferFailureDialog"/> class.
    /// </summary>
    public KeyTransferFailureDialog()
    {
        // Loads the dialog's XAML content on top of the PromptDialog base.
        this.InitializeComponent();
    }

    #endregion
}
