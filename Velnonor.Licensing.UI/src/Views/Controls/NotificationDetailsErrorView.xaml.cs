using System.Windows;

using VELNONOR.Presentation.Controls;

using Velnonor.Licensing.UI.ViewModels;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for NotificationDetailsErrorView.xaml
/// </summary>
public partial class NotificationDetailsErrorView : Dialog
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the "NotificationDetailsErrorView" class.
    /// </summary>
    public NotificationDetailsErrorView()
    {
        // Loads the dialog's content from XAML; data comes from its DataContext.
        this.InitializeComponent();
    }
    #endregion
}
