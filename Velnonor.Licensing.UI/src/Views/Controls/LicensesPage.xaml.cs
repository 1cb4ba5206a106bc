using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using VELNONOR.Presentation.Controls;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for LicensesPage.xaml
/// </summary>
public partial class LicensesPage : UserControl
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="LicensesPage" /> class.
    /// </summary>
    public LicensesPage()
    {
        this.InitializeComponent();
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Because container content may be extended/modified, we need to
    /// reset the scroll viewer home position when the contents
    /// are replaced.
    /// </summary>
    private void Containers_OnTargetUpdated(object sender, DataTransferEventArgs e)
    {
        // The sender may be the scroll viewer itself or an element inside it, so the search starts
        // at the sender.
        var current = sender as DependencyObject;
        ScrollViewer? scrollViewer = current as ScrollViewer;
        // Walks up the visual tree until a ScrollViewer is found or the root is passed; a
        // non-visual sender ends the walk at once.
        while (scrollViewer is null &&
               current is not null)
        {
            current = VisualTreeHelper.GetParent(current);
            scrollViewer = current as ScrollViewer;
        }

        // Does nothing when no enclosing ScrollViewer exists.
        scrollViewer?.ScrollToHome();
    }

    #endregion
}
