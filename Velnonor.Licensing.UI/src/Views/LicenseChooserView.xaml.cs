using System.Windows;
using VELNONOR.Presentation.Controls;

namespace Velnonor.Licensing.UI.Views;

/// <summary>
/// Interaction logic for LicenseChooserView.xaml
/// </summary>
public partial class LicenseChooserView : Dialog
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseChooserView"/> class.
    /// </summary>
    public LicenseChooserView()
    {
        // Loads the XAML-defined content; named elements and event hookups declared in markup are
        // not usable before this call.
        this.InitializeComponent();
    }
    #endregion
}
