using System.Windows;
using System.Windows.Controls;

namespace Velnonor.Licensing.Ux.Views
{
  /// <summary>
  /// Interaction logic for SelectTrialProductView.xaml
  /// </summary>
  public partial class SelectTrialProductView
  {
    /// <summary>
    /// Selection is handled through bindings only; no code-behind logic.
    /// </summary>
    public SelectTrialProductView()
    {
      InitializeComponent();
    }
  }
}
