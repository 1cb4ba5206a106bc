/*
 * Code-behind for the key transfer window; it builds its XAML content and closes on Escape.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Velnonor.Licensing.Ux.Views
{
  public partial class KeyTransferView
  {
    public KeyTransferView()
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
