/*
 * Code-behind for the license manager window; it passes list selections to its
 * LicenseManagerViewModel, closes on Escape, and switches an expander header between localized
 * more-options and less-options texts.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velnonor.Licensing.Ux.Infrastructure;
using Velnonor.Licensing.Ux.Properties;
using Velnonor.Licensing.Ux.ViewModels;

namespace Velnonor.Licensing.Ux.Views
{
  /// <summary>
  /// Interaction logic for LicenseManagerView.xaml
  /// </summary>
  public partial class LicenseManagerView
  {
    #region Ctor

    public LicenseManagerView()
    {
      InitializeComponent();
    }

    #endregion

    #region EventHandler

    void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // The DataContext must be a LicenseManagerViewModel, or this cast throws.
      var vm = (LicenseManagerViewModel)this.DataContext;

      // Every selected row must be a ProductItem, or Cast throws when ToList enumerates it.
      vm.SelectedProductItems = listView.SelectedItems.Cast<ProductItem>().ToList();
      // The expander shows the details of the product chosen last.
      vm.ProductDetailsCommand.Execute(listView.SelectedItem);
    }

    private void HandleKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Escape)
      {
        Close();
      }
    }

    private void Expander_OnExpanded(object sender, RoutedEventArgs e)
    {
      var expander = (System.Windows.Controls.Expander)sender;
      
      expander.Header = Properties.Resources.General_LessOptions;
    }

    private void Expander_OnCollapsed(object sender, RoutedEventArgs e)
    {
      var expander = (System.Windows.Controls.Expander)sender;

      expander.Header = Properties.Resources.General_MoreOptions;
    }
    #endregion

  }
}
