using System;
using System.Windows;
using System.Windows.Controls;
using Velnonor.Licensing.Ux.Infrastructure;
using Velnonor.Licensing.Ux.ViewModels;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Ux.Views
{
  /// <summary>
  /// Interaction logic for ProgressView.xaml
  /// </summary>
  public partial class ProgressView
  {
    #region Ctor

    /// <summary>
    /// Opens centered on screen; the work starts only once the window has loaded.
    /// </summary>
    public ProgressView()
    {
      InitializeComponent();
      WindowStartupLocation = WindowStartupLocation.CenterScreen;
    }
    #endregion

    #region EventHandler

    /// <summary>
    /// The view model gets this window, then its task runs with a Progress callback made on the UI
    /// thread, so ReportProgress runs there too. The window closes afterward only if the view model
    /// asked.
    /// </summary>
    private async void ProgressView_OnLoaded(object sender, RoutedEventArgs e)
    {
      ProgressViewModel viewModel = (ProgressViewModel)DataContext;

      if (viewModel == null) return;

      viewModel.View = this;

      await viewModel.TaskContext.ExecuteAction(new Progress<ProgressState>(viewModel.ReportProgress));

      if (viewModel.IsCloseRequested)
      {
        Close();
      }
    }
    #endregion
  }
}
