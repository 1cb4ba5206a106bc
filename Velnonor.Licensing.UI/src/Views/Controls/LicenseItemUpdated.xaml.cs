using System.Windows.Controls;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for LicenseItemUpdated.xaml
/// </summary>
public partial class LicenseItemUpdated : UserControl
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseItemUpdated"/> class.
    /// </summary>
    public LicenseItemUpdated()
    {
        // Loads the item layout from XAML.
        this.InitializeComponent();
    }
    #endregion
}
