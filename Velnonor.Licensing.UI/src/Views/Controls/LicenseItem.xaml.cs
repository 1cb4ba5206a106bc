using System.Windows.Controls;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for LicenseItem.xaml
/// </summary>
public partial class LicenseItem : UserControl
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseItem"/> class.
    /// </summary>
    public LicenseItem()
    {
        // Loads the item layout from XAML.
        this.InitializeComponent();
    }
    #endregion
}
