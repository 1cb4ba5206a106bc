using System.Windows;
using System.Windows.Controls;

using VELNONOR.Presentation.Controls;

using Velnonor.Licensing.UI.ViewModels;

namespace Velnonor.Licensing.UI.Views;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : VELNONOR.Presentation.Controls.Window
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="MainWindow" /> class.
    /// </summary>
    public MainWindow()
    {
        // Builds the window from its XAML; must run before any named element of the window is
        // touched.
        this.InitializeComponent();
    }
    #endregion


}
