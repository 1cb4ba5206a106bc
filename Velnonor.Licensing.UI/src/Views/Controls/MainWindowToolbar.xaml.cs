using System.Windows.Controls;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for MainWindowToolbar.xaml
/// </summary>
public partial class MainWindowToolbar : UserControl
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="MainWindowToolbar" />
    /// class.
    /// </summary>
    public MainWindowToolbar()
    {
        this.InitializeComponent();
    }

    #endregion
}
