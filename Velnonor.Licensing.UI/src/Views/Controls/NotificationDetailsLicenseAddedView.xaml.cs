using System.Windows;

using VELNONOR.Presentation.Controls;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for NotificationDetailsLicenseAddedView.xaml
/// </summary>
public partial class NotificationDetailsLicenseAddedView : Dialog
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the "NotificationDetailsLicenseAddedView" class.
    /// </summary>
    public NotificationDetailsLicenseAddedView()
    {
        // Loads the dialog's content from XAML; data comes from its DataContext.
        this.InitializeComponent();
    }

    #endregion
}
