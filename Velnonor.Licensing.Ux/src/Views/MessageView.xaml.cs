/*
 * Code-behind for the message window; it builds its XAML content and closes on Escape.
 */
using System.Windows;
using System.Windows.Input;

namespace Velnonor.Licensing.Ux.Views
{
  /// <summary>
  /// Interaction logic for MessageView.xaml
  /// </summary>
  public partial class MessageView
  {
    public MessageView()
    {
      InitializeComponent();
    }

    #region EventHandler

    private void HandleKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Escape)
      {
        Close();
      }
    }
    #endregion
  }
}
