/*
 * Code-behind for a user control whose constructor loads the XAML-defined layout; it adds no state
 * or logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for ActivationSucceededControl.xaml
/// </summary>
public partial class ActivationSucceededControl : UserControl
{
    public ActivationSucceededControl()
    {
        this.InitializeComponent();
    }
}
